using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Affaires of a map area: single affaires plus clusters grouping the close ones.
    /// </summary>
    public interface IAffaireClusterResult
    {
        IReadOnlyList<IAffaireCluster> Clusters { get; }
        IReadOnlyList<IAffairePartial> Affaires { get; }
    }

    /// <summary>
    /// Group of Size affaires around a point. Content lists them when the server sent them (empty
    /// when the cluster must be zoomed into).
    /// </summary>
    public interface IAffaireCluster
    {
        double Latitude { get; }
        double Longitude { get; }
        int Size { get; }
        IReadOnlyList<IAffairePartial> Content { get; }
    }
}
