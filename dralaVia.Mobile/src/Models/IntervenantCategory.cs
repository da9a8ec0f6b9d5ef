namespace dralaVia.Mobile.Models
{
    /// <summary>
    /// Member order gives Interne 0, Presta 1 and Client 2.
    /// </summary>
    public enum IntervenantCategory
    {
        /// <summary>
        /// Agent interne
        /// </summary>
        Interne,
        /// <summary>
        /// Prestataire
        /// </summary>
        Presta,
        /// <summary>
        /// Client
        /// </summary>
        Client
    }
}
