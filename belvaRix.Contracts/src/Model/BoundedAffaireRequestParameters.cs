using System.Runtime.Serialization;
using belvaRix.Contracts.Api.Parameters;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Visible area of the map and its zoom, sent to get the affaires (and clusters) of that area.
    /// </summary>
    [DataContract]
    public class BoundedAffaireRequestParameters : IBoundedAffaireRequestParameters
    {
        public BoundedAffaireRequestParameters() { }

        public BoundedAffaireRequestParameters(ApiLatLngBounds bounds, double zoom, BoundedAffaireRequestMode mode = BoundedAffaireRequestMode.None)
        {
            Bounds = bounds;
            Zoom = zoom;
            Mode = mode;
        }

        [DataMember(Order = 1)]
        public ApiLatLngBounds Bounds { get; set; }

        [DataMember(Order = 2)]
        public double Zoom { get; set; }

        [DataMember(Order = 3)]
        public int DiscreteZoom { get; set; }

        [DataMember(Order = 4)]
        public BoundedAffaireRequestMode Mode { get; set; }
    }
}
