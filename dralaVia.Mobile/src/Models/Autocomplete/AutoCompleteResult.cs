using System.Collections.Generic;
using Newtonsoft.Json;

namespace dralaVia.Mobile.Models.Autocomplete
{
    /// <summary>
    /// Response envelope in which the same prediction type is filled from either the predictions
    /// array or the results array. Whichever key is absent leaves its list null.
    /// </summary>
    public class AutoCompleteResult
    {
        [JsonProperty(PropertyName = "status")]
        public GoogleApiStatus Status { get; set; }

        [JsonProperty(PropertyName = "predictions")]
        public List<AutoCompletePrediction> AutoCompletePlaces { get; set; }

        [JsonProperty(PropertyName = "error_message")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "results")]
        public List<AutoCompletePrediction> ResultCordination { get; set; }
    }
}
