/*
 * Immutable map camera state made of a coordinate and a zoom level. Equality is by value, so two
 * positions with the same coordinate and zoom compare equal.
 */
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Models.Map
{
    public sealed class MapPosition
    {
        public MapPosition(ApiLatLng apiLatLng, float zoom)
        {
            ApiLatLng = apiLatLng;
            Zoom = zoom;
        }

        public ApiLatLng ApiLatLng { get; }

        public float Zoom { get; }

		#region Overrides

		public override bool Equals(object obj)
		{
			if (!(obj is MapPosition typed))
			{
				return base.Equals(obj);
			}

			return Equals(typed);
		}

		#region Extracted Methods
        private bool Equals(MapPosition other)
		{
			return ApiLatLng == null ? other?.ApiLatLng == null : ApiLatLng.Equals(other.ApiLatLng) && Zoom.Equals(other.Zoom);
		}
		#endregion

		public override int GetHashCode()
		{
			// Multiplying by 397 before the XOR keeps the coordinate and zoom hashes from
			// cancelling out or colliding when swapped.
			return ((ApiLatLng != null ? ApiLatLng.GetHashCode() : 0) * 397) ^ Zoom.GetHashCode();
		}

		#endregion
	}
}
