/*
 * JSON shapes for place predictions and results, with attributes mapping the lowercase snake_case
 * keys to properties. geometry.location holds the coordinates as lat and lng.
 */
using Newtonsoft.Json;

namespace dralaVia.Mobile.Models.Autocomplete
{
    public class AutoCompletePrediction
    {
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "place_id")]
        public string PlaceId { get; set; }

        [JsonProperty(PropertyName = "reference")]
        public string Reference { get; set; }

        [JsonProperty(PropertyName = "geometry")]
        public Geometry geometry { get; set; }
    }
    public class Geometry
    {
        [JsonProperty(PropertyName = "location")]
        public Location location { get; set; }
    }

    public class Location
    {
        /// <summary>
        /// A missing lat or lng leaves the default 0 rather than null, because both are double.
        /// </summary>
        [JsonProperty(PropertyName = "lat")]
        public double lat { get; set; }
        [JsonProperty(PropertyName = "lng")]
        public double lng { get; set; }
    }
}
