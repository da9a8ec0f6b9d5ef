namespace dralaVia.Mobile.Models
{
    /// <summary>
    /// Enumération de fréquences de synchronisation
    /// </summary>
    public enum SyncFrequency
    {
        /// <summary>
        /// Jamais
        /// </summary>
        never,

        /// <summary>
        /// 15 minutes
        /// </summary>
        minutes15,

        /// <summary>
        /// 30 minutes
        /// </summary>
        minutes30,

        /// <summary>
        /// 1 heure
        /// </summary>
        hour1,

        /// <summary>
        /// 3 heures
        /// </summary>
        hours3,

        /// <summary>
        /// 6 heures
        /// </summary>
        hours6
    }
}
