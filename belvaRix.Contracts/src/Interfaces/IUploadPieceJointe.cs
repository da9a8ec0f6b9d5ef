namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Data about the piece we could upload in ONLINE MODE
    /// </summary>
    public interface IUploadPieceJointe
    {
        /// <summary>
        /// Id of the PieceJointe we want to upload
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Id of the PieceJointe we want to upload if the PJ is not created yet (NavracD500 for example)
        /// </summary>
        string TempId { get; set; }

        /// <summary>
        /// Name of the uploaded file.
        /// </summary>
        string Filename { get; set; }

        /// <summary>
        /// Complete path of the file  locally
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// URI de la ressource upload en ligne, null si non upload.
        /// </summary>
        string LocalUri { get; set; }

        /// <summary>
        /// True si le fichier est déjà enregistré sur le ftp, sinon non (donc inscrit seulement dans la db).
        /// </summary>
        bool IsRemote { get; set; }
    }
}
