/*
 * Wraps protobuf-net's static Serializer behind IProtobufSerializer as one lazily created
 * instance. The private constructor leaves Instance as the only way to get it, and each method
 * passes the stream and type straight to the library.
 */
using System;
using System.IO;

using ProtoBuf;

namespace dralaVia.Mobile.Core.Serialization
{
    public class ProtobufSerializer : IProtobufSerializer
    {
        /// <summary>
        /// The instance is created on the first read of Instance and reused after that.
        /// </summary>
        private static readonly Lazy<IProtobufSerializer> Lazy =
            new Lazy<IProtobufSerializer>(() => new ProtobufSerializer());

        public static IProtobufSerializer Instance => Lazy.Value;

        private ProtobufSerializer()
        {
        }

        public void Serialize<T>(Stream dest, T instance)
        {
            Serializer.Serialize(dest, instance);
        }

        public T Deserialize<T>(Stream source)
        {
            var res = Serializer.Deserialize<T>(source);
            return res;
        }

        public object Deserialize(Type type, Stream source)
        {
            return Serializer.Deserialize(type, source);
        }
    }
}
