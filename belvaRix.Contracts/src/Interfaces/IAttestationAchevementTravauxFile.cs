namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// File of an attestation d'achèvement de travaux (FkIdAAT).
    /// </summary>
    public interface IAttestationAchevementTravauxFile : IAffaireFile
    {
        int FkIdAAT { get; }
    }

    public interface IAttestationAchevementTravauxFileLocal : IAttestationAchevementTravauxFile, ILocalFile
    {
    }
}
