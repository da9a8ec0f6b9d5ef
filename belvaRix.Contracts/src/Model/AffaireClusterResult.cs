using System.Collections.Generic;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Affaires of a map area: single affaires plus clusters of the close ones.
    /// </summary>
    [DataContract]
    public class AffaireClusterResult : IAffaireClusterResult
    {
        [DataMember(Order = 1)] public List<AffaireCluster> Clusters { get; set; } = new List<AffaireCluster>();
        [DataMember(Order = 2)] public List<AffairePartial> Affaires { get; set; } = new List<AffairePartial>();

        IReadOnlyList<IAffaireCluster> IAffaireClusterResult.Clusters => Clusters;
        IReadOnlyList<IAffairePartial> IAffaireClusterResult.Affaires => Affaires;
    }

    /// <summary>
    /// Group of Size affaires around a point; Content lists them when sent.
    /// </summary>
    [DataContract]
    public class AffaireCluster : IAffaireCluster
    {
        [DataMember(Order = 1)] public double Latitude { get; set; }
        [DataMember(Order = 2)] public double Longitude { get; set; }
        [DataMember(Order = 3)] public int Size { get; set; }
        [DataMember(Order = 4)] public List<AffairePartial> Content { get; set; } = new List<AffairePartial>();

        IReadOnlyList<IAffairePartial> IAffaireCluster.Content => Content;
    }
}
