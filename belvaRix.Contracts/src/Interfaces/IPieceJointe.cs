namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Attachment known by the server.
    /// </summary>
    public interface IPieceJointe : ISynchronizable
    {
        int Id { get; }
        long Size { get; }
        string Name { get; }
        string Author { get; }
    }

    /// <summary>
    /// Attachment as stored on the device.
    /// </summary>
    public interface IPieceJointeLocal : IPieceJointe, ILocalFile
    {
    }
}
