namespace belvaRix.Contracts.Api.Parameters
{
    /// <summary>
    /// Paramètres du endpoint api/lookup/destinataires
    /// </summary>
    public interface IPointDestinataireLookupParameters
    {
        /// <summary>
        /// Filtre l'id de l'entreprise
        /// </summary>
        int Id { get; }
        /// <summary>
        /// Lister les intervenants en lien avec l'échange de carto
        /// (ex: dans Carto::Index une liste d'intervenants Mo, RIP, Cartographe)
        /// </summary>
        bool IsEchangeCarto { get; }
        /// <summary>
        /// Lister les intervenants qui ne sont pas internes vers les intervenants internes
        /// </summary>
        bool IsInterneVersExterne { get; }
        /// <summary>
        /// Pour filter les intervenants par nom d'entreprises
        /// </summary>
        string Entreprise { get; }
        /// <summary>
        /// Rechercher des intervenants par saisie utilisateur
        /// </summary>
        string Search { get; }
    }
}
