namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Information shown to the user at start-up until marked done (or reminded later). HtmlText
    /// is HTML; UpdateBlockUser tells that the app must be updated before going on.
    /// </summary>
    public interface IInfoUtilisateur
    {
        int Id { get; }
        string Title { get; }
        string HtmlText { get; }
        bool UpdateBlockUser { get; }
    }
}
