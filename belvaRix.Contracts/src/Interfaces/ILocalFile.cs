namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// A file that may have a copy on the device; an empty LocalPath means not downloaded.
    /// </summary>
    public interface ILocalFile
    {
        string LocalPath { get; }
        string LocalUri { get; }
    }
}
