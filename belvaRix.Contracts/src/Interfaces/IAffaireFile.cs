namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// File attached to a field of a step of an affaire.
    /// </summary>
    public interface IAffaireFile
    {
        int Id { get; }
        string Name { get; }
        long Size { get; }
        int AffaireId { get; }
        int EtapeId { get; }
        int ChampsId { get; }
    }

    /// <summary>
    /// Affaire file as stored on the device.
    /// </summary>
    public interface IAffaireFileLocal : IAffaireFile, ILocalFile
    {
    }
}
