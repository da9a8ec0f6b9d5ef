namespace belvaRix.Contracts.Helpers
{
    /// <summary>
    /// What a token made by TokenValidationHelper gives access to.
    /// </summary>
    public enum TokenValidationEnum
    {
        /// <summary>
        /// Download of one attachment (pièce jointe) by its id.
        /// </summary>
        PieceJointe = 1,

        /// <summary>
        /// Download link of an attachment: the same token as PieceJointe, so the server checks it
        /// the same way.
        /// </summary>
        Download = PieceJointe,
    }
}
