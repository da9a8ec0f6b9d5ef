namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// File of a marquage-piquetage (FkIdMarquagePiquetage).
    /// </summary>
    public interface IMarquagePiquetageFile : IAffaireFile
    {
        int FkIdMarquagePiquetage { get; }
    }

    public interface IMarquagePiquetageFileLocal : IMarquagePiquetageFile, ILocalFile, ISynchronizable
    {
    }
}
