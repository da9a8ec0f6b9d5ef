namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Document of the GED linked to an order: Value is its file name.
    /// </summary>
    public interface IApiGedDocument
    {
        int Id { get; }
        int FkId { get; }
        string Value { get; }
    }
}
