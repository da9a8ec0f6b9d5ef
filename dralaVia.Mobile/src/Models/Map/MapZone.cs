/*
 * Immutable visible map area given by its bounds and zoom. Two zones are equal when their bounds
 * compare equal, including when both are null, and their zooms match.
 */
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Models.Map
{
    public sealed class MapZone
    {
        public MapZone(ApiLatLngBounds apiLatLngBounds, float zoom)
        {
            ApiLatLngBounds = apiLatLngBounds;
            Zoom = zoom;
        }

        public ApiLatLngBounds ApiLatLngBounds { get; }

        public float Zoom { get; }

        public override bool Equals(object obj)
        {
            if (!(obj is MapZone typed))
            {
                return base.Equals(obj);
            }

            return Equals(ApiLatLngBounds, typed.ApiLatLngBounds) && Zoom.Equals(typed.Zoom);
        }
    }
}
