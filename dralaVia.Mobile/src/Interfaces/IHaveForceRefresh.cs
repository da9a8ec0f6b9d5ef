namespace dralaVia.Mobile.Interfaces
{
    /// <summary>
    /// Interface permettant de forcer le refresh des données d'une page
    /// </summary>
    public interface IHaveForceRefresh
    {
        /// <summary>
        /// Champs indiquant si si la page doit réagir (ou pas) à l'appel de la méthode de rafraichissement
        /// </summary>
        bool ShouldRefresh { get; set; }
    }
}
