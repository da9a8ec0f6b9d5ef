/*
 * Reads an HttpContent body into a typed value. ReadObjectValue chooses protobuf when the media
 * type is "application/x-protobuf" and JSON in every other case, then hands off to ReadProtoValue
 * or ReadJsonValue.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using dralaVia.Mobile.Core.Serialization;
using System;

namespace dralaVia.Mobile.Core.WebServices
{
    public static class WebServiceExtensions
    {
        public static Task<T> ReadObjectValue<T>(this HttpContent c, IProtobufSerializer ser)
        {
            // Content without a Content-Type header falls through to JSON, since ContentType is then
            // null.
            if (c.Headers.ContentType?.MediaType == "application/x-protobuf")
            {
                // A serializer is required only on the protobuf path. The JSON path never uses
                // ser.
                if (ser == null)
                {
                    throw new ArgumentNullException(nameof(ser));
                }

                return c.ReadProtoValue<T>(ser);
            }

            return c.ReadJsonValue<T>();
        }

        public static async Task<T> ReadProtoValue<T>(this HttpContent c, IProtobufSerializer ser)
        {
            if (c == null)
            {
                // Null content yields default(T): for example, null for a reference type or 0 for
                // int.
                return default(T);
            }

            if (ser == null)
            {
                throw new ArgumentNullException(nameof(ser));
            }

            // The stream is disposed as soon as Deserialize returns, so deserialization must
            // complete inside this block.
            using (var stream = await c.ReadAsStreamAsync())
            {
                return ser.Deserialize<T>(stream);
            }
        }

        public static async Task<T> ReadJsonValue<T>(this HttpContent c)
        {
            if (c == null)
            {
                return default(T);
            }

            using (var stream = await c.ReadAsStreamAsync())
            using (var reader = new StreamReader(stream))
            using (var json = new JsonTextReader(reader))
            {
                // CreateDefault applies JsonConvert.DefaultSettings when they are set. The body is
                // read from the stream directly, without first being buffered into a string.
                var serializer = JsonSerializer.CreateDefault();
                return serializer.Deserialize<T>(json);
            }
        }
    }
}
