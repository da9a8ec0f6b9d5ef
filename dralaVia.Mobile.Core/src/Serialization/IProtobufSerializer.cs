using System;
using System.IO;

namespace dralaVia.Mobile.Core.Serialization
{
    /// <summary>
    /// Protocol Buffers reader and writer used for protobuf request and response bodies.
    /// </summary>
    public interface IProtobufSerializer
    {
        void Serialize<T>(Stream dest, T instance);
        T Deserialize<T>(Stream source);
        object Deserialize(Type type, Stream source);
    }
}
