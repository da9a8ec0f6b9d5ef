namespace dralaVia.Mobile.Models
{
    /// <summary>
    /// Member order fixes the values 0 to 2; reordering changes any value that was saved or
    /// compared.
    /// </summary>
    public enum DocumentListTypeEnum
    {
        /// <summary>
        /// Liste contenant les informations sur l'intégralité des groupes de l'affaire
        /// </summary>
        Groupe,

        /// <summary>
        /// Liste contenant les informations sur l'intégralité des étapes de l'affaire
        /// </summary>
        Etape,

        /// <summary>
        /// Liste contenant les informations sur l'intégralité des pièces jointes de l'affaire
        /// </summary>
        PieceJointe
    }
}
