using System.Collections.Generic;
using System.Net.Http;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// How the request body is written.
    /// </summary>
    public enum TypeData
    {
        None,
        Json,
        Proto,
        JsonOrProto,
        Multipart,
        MultipartWithProto
    }

    /// <summary>
    /// Which reply format the request asks for. JSON is always accepted.
    /// </summary>
    public enum AcceptedReturnType
    {
        Json,
        ProtoIfAvailable
    }

    /// <summary>
    /// One call of a web service client: {BaseUrl}/{Version}/{Controller}/{Action}/{Segments}?{UrlQueryParams}.
    /// GET unless Method says otherwise; the API token is sent unless IsAnonymeRequest.
    /// </summary>
    public class ApiRequestParameters
    {
        public HttpMethod Method { get; set; } = HttpMethod.Get;
        public string Action { get; set; }
        public object[] Segments { get; set; }
        public IDictionary<string, object> UrlQueryParams { get; set; }
        public bool IsAnonymeRequest { get; set; }
        public AcceptedReturnType AcceptedReturnType { get; set; }
    }

    /// <summary>
    /// A call with a body: Data written as TypeData says, with the attachments of a multipart
    /// body keyed by the file name sent for each.
    /// </summary>
    public class ApiRequestParameters<TData> : ApiRequestParameters
    {
        public TypeData TypeData { get; set; }
        public TData Data { get; set; }
        public IDictionary<string, IUploadPieceJointe> PiecesJointes { get; set; }
    }
}
