/*
 * Carries map bounds, a double Zoom and an int DiscreteZoom, plus a Mode that, unlike the others,
 * can be set.
 */
using belvaRix.Contracts.Model;

namespace belvaRix.Contracts.Api.Parameters
{
    public interface IBoundedAffaireRequestParameters
    {
        ApiLatLngBounds Bounds { get; }
        double Zoom { get; }
        int DiscreteZoom { get; }
        BoundedAffaireRequestMode Mode { get; set; }
    }
}
