namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// Application settings fixed at build time (the mobile AppConfig implements it). Cache
    /// durations are in seconds (compared with WebApiCacheHistory's elapsed seconds).
    /// </summary>
    public interface IInfoApp
    {
        int CacheDurationAffaireCommande { get; }
        int CacheDurationOgedDocuments { get; }
        int CacheDurationGamme { get; }
        int CacheDurationAffaireWorkflows { get; }
        bool EnableErc { get; }
    }
}
