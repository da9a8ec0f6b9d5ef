using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Models.Autocomplete;
using Flurl;
using Flurl.Http;

namespace dralaVia.Mobile.Services
{
    /// <summary>
    /// Places searched by name on the map (Google Places autocompletion) and the position of a
    /// chosen place (Google geocoding). Null when the service can't be reached.
    /// </summary>
    public class GooglePlaceService
    {
        private const string UrlAutocomplete = "https://maps.googleapis.com/maps/api/place/autocomplete/json";

        public async Task<AutoCompleteResult> GetPlaces(string text, CancellationToken cancellationToken)
        {
            var url = UrlAutocomplete.SetQueryParams(new { input = text, language = "fr", key = AppConfig.GoogleApiKey });
            return await Get(url, cancellationToken);
        }

        /// <summary>
        /// The place's position, in the result's ResultCordination.
        /// </summary>
        public async Task<AutoCompleteResult> GetCoordianationPlace(string placeId, CancellationToken cancellationToken)
        {
            var url = AppConfig.UrlRecupCoordination.SetQueryParams(new { place_id = placeId, key = AppConfig.GoogleApiKey });
            return await Get(url, cancellationToken);
        }

        private static async Task<AutoCompleteResult> Get(Url url, CancellationToken cancellationToken)
        {
            try
            {
                return await url.GetJsonAsync<AutoCompleteResult>(cancellationToken);
            }
            catch (FlurlHttpException)
            {
                return null;
            }
        }
    }
}
