using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Serialization;
using Newtonsoft.Json;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// Builds one HTTP request of the API: method and URL, the API token, the body and the
    /// accepted reply formats, then sends it.
    /// </summary>
    public class ApiRequestBuilder
    {
        /// <summary>
        /// Root of every API URL. The app's configuration replaces it at start-up through
        /// <see cref="OverrideUrl"/>.
        /// </summary>
        public static string BaseUrl { get; private set; } = "https://api.belvarix.example";

        public static void OverrideUrl(string url)
        {
            BaseUrl = url;
        }

        private readonly HttpRequestMessage _request;

        public ApiRequestBuilder(HttpMethod method, Uri uri)
        {
            _request = new HttpRequestMessage(method ?? HttpMethod.Get, uri);
            _request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Sends the JWT as "Authorization: Bearer token"; no header when there is no token.
        /// </summary>
        public ApiRequestBuilder ApiToken(string token)
        {
            if (!string.IsNullOrEmpty(token))
            {
                _request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return this;
        }

        /// <summary>
        /// JSON of the runtime type of the data.
        /// </summary>
        public ApiRequestBuilder JsonData(object data)
        {
            return WithContent(new StringContent(JsonConvert.SerializeObject(data), MobileEncoding.UTF8NoBOM, "application/json"));
        }

        public ApiRequestBuilder ProtoData<TData>(TData data, IProtobufSerializer serializer)
        {
            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));
            }
            return WithContent(ProtobufCapturedContent.GetContent(serializer, data));
        }

        /// <summary>
        /// Protobuf when a serializer is there, JSON otherwise.
        /// </summary>
        public ApiRequestBuilder ProtoOrJsonData<TData>(TData data, IProtobufSerializer serializer)
        {
            return serializer != null ? ProtoData(data, serializer) : JsonData(data);
        }

        /// <summary>
        /// Asks for protobuf first when a serializer is there to read it; JSON stays accepted.
        /// </summary>
        public ApiRequestBuilder AcceptProtoIfAvailable(IProtobufSerializer serializer)
        {
            if (serializer != null)
            {
                _request.Headers.Accept.Clear();
                _request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(ProtobufCapturedContent.MediaType));
                _request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json", 0.9));
            }
            return this;
        }

        public ApiRequestBuilder WithContent(HttpContent content)
        {
            _request.Content = content;
            return this;
        }

        public Task<HttpResponseMessage> SendAsync(HttpClient client, CancellationToken ctk)
        {
            return client.SendAsync(_request, ctk);
        }
    }
}
