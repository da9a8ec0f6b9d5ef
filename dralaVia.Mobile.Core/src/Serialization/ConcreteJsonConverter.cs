/*
 * Lets a property typed as an interface or abstract type be read from JSON as the concrete type T.
 * CanConvert matches only the types given to the constructor, ReadJson builds a T, and WriteJson
 * hands the value back to the serializer unchanged.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace dralaVia.Mobile.Core.Serialization
{
    /// <summary>
    ///     Permet de typer des propriétés avec une interface
    ///     pour pouvoir changer d'implementation quand besoin.
    ///     <para>
    ///         Usage: [JsonConverter(typeof(ConcreteJsonConverter&lt;UserCache&gt;), typeof(IUserCache))]
    ///     </para>
    /// </summary>
    public class ConcreteJsonConverter<T> : JsonConverter
    {
        private readonly Type[] _interfacesOrAbstractTypes;

        public ConcreteJsonConverter(params Type[] interfacesOrAbstractTypes)
        {
            _interfacesOrAbstractTypes = interfacesOrAbstractTypes;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // The existing value and the requested objectType are ignored, so a new T is always
            // built from the JSON.
            return serializer.Deserialize<T>(reader);
        }

        public override bool CanConvert(Type objectType)
        {
            // This is an exact type match, so types derived from a listed type do not match.
            return _interfacesOrAbstractTypes.Contains(objectType);
        }
    }
}
