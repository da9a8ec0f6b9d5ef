using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using dralaVia.Mobile.Core.Serialization;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// A protobuf body serialized up front into memory, so its length is known when it is sent.
    /// </summary>
    public class ProtobufCapturedContent : ByteArrayContent
    {
        public const string MediaType = "application/x-protobuf";

        private ProtobufCapturedContent(byte[] content) : base(content)
        {
            Headers.ContentType = new MediaTypeHeaderValue(MediaType);
        }

        public static HttpContent GetContent<TData>(IProtobufSerializer serializer, TData data)
        {
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, data);
                return new ProtobufCapturedContent(ms.ToArray());
            }
        }
    }
}
