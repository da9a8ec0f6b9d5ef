namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Classe qui représente la tranche-entreprise à utiliser pour la création des travaux d'une étape.
    /// </summary>
    public interface ITupleWorkflowEtapeTranche
    {
        /// <summary>
        /// Récupère l'id de l'étape du départ
        /// </summary>
        int? FkIdWorkflowEtape { get; }

        /// <summary>
        /// Récupère l'id de la tranche
        /// </summary>
        int Tranche { get; }

        /// <summary>
        /// Récupère le nom de la tranche
        /// </summary>
        string NomTranche { get; }

        /// <summary>
        /// Récupère l'entreprise attitrée au départ pour la tranche sélectionnée
        /// </summary>
        string Entreprise { get; }
    }
}
