using System;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Geographic point in decimal degrees. Two points are equal when both coordinates are.
    /// </summary>
    [DataContract]
    public class ApiLatLng : IEquatable<ApiLatLng>
    {
        public ApiLatLng() { }

        public ApiLatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        [DataMember(Order = 1)]
        public double Latitude { get; set; }

        [DataMember(Order = 2)]
        public double Longitude { get; set; }

        public bool Equals(ApiLatLng other)
            => other != null && Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);

        public override bool Equals(object obj) => Equals(obj as ApiLatLng);

        public override int GetHashCode() => (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();

        public override string ToString()
            => Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Rectangle of the map between its south-west and north-east corners. Two rectangles are equal
    /// when both corners are.
    /// </summary>
    [DataContract]
    public class ApiLatLngBounds : IEquatable<ApiLatLngBounds>
    {
        public ApiLatLngBounds() { }

        public ApiLatLngBounds(ApiLatLng southWest, ApiLatLng northEast)
        {
            SouthWest = southWest;
            NorthEast = northEast;
        }

        [DataMember(Order = 1)]
        public ApiLatLng SouthWest { get; set; }

        [DataMember(Order = 2)]
        public ApiLatLng NorthEast { get; set; }

        public bool Equals(ApiLatLngBounds other)
            => other != null && Equals(SouthWest, other.SouthWest) && Equals(NorthEast, other.NorthEast);

        public override bool Equals(object obj) => Equals(obj as ApiLatLngBounds);

        public override int GetHashCode() => ((SouthWest?.GetHashCode() ?? 0) * 397) ^ (NorthEast?.GetHashCode() ?? 0);
    }
}
