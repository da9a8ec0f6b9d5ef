namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Safety coordination document of an affaire. TypeFileEnum holds a
    /// TypeCoordinationSecuriteFileEnum value.
    /// </summary>
    public interface ICoordinationSecuriteFile : ISynchronizable
    {
        int IdAffaire { get; }
        int IdDocument { get; }
        string Name { get; }
        int TypeFileEnum { get; }
    }

    public interface ICoordinationSecuriteFileLocal : ICoordinationSecuriteFile, ILocalFile
    {
    }
}
