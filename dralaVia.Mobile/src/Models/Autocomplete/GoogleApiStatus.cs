/*
 * Status values tagged with upper-case JsonProperty names, numbered 0 to 5, with Ok as the
 * default.
 */
using Newtonsoft.Json;

namespace dralaVia.Mobile.Models.Autocomplete
{
    public enum GoogleApiStatus
    {
        /// <summary>
        /// This is the only member whose C# name differs from its tagged string.
        /// </summary>
        [JsonProperty("OK")]
        Ok,
        [JsonProperty("ZERO_RESULTS")]
        ZERO_RESULTS,
        [JsonProperty("OVER_QUERY_LIMIT")]
        OVER_QUERY_LIMIT,
        [JsonProperty("REQUEST_DENIED")]
        REQUEST_DENIED,
        [JsonProperty("INVALID_REQUEST")]
        INVALID_REQUEST,
        [JsonProperty("UNKNOWN_ERROR")]
        UNKNOWN_ERROR,
    }
}
