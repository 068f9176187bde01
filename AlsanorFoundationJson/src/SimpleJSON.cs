/*
 * Lets Newtonsoft.Json handle JSONNode-derived types and honor a custom ignore attribute.
 * SbsJsonSerializerSettings installs SbsJsonContractResolver. The resolver gives each
 * JSONNode-assignable type an SbsJsonContract whose converter writes through SToken.WriteTo and
 * reads through SToken.Load, and hands other types to the default resolver. Members and
 * constructor parameters carrying JsonIgnoreAttribute are marked ignored. JsonMergeSettings
 * range-checks the array merge mode it stores.
 */
using System;

namespace Alsanor.Foundation.Json
{
    /// <summary>
    /// Allowed once per property or field; the resolver below reads it to drop the member or
    /// constructor parameter from serialization.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class JsonIgnoreAttribute : System.Attribute
    {
        public JsonIgnoreAttribute() { }
    }
}
// -- Serialization settings --

namespace Alsanor.Foundation.Json
{
    using System.Linq;
    using System.Reflection;
    using Alsanor.Foundation.Json.Bridge;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Serialization;

    class Settings
    {
        internal class SbsJsonConverter : Newtonsoft.Json.JsonConverter
        {
            /// <summary>
            /// The value is cast to SToken, so a value of any other type throws
            /// InvalidCastException here.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
            {
                ((SToken)value).WriteTo(writer, serializer.Converters.ToArray());
            }
            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                // Neither objectType nor existingValue is consulted; the result comes only from
                // SToken.Load reading the current reader position.
                return SToken.Load(reader);
            }
            public override bool CanConvert(Type objectType)
            {
                return typeof(JSONNode).IsAssignableFrom(objectType);
            }
            public override bool CanWrite { get { return true; } }
        }
        internal class SbsJsonContract : JsonLinqContract
        {
            internal SbsJsonContract(Type underlyingType)
                : base(underlyingType)
            {
            }
        }
        internal class SbsJsonContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                // IsAssignableFrom also matches subclasses, so every type derived from JSONNode
                // gets the converter-backed contract, not only JSONNode itself.
                if (typeof(JSONNode).IsAssignableFrom(objectType))
                    return CreateSbsJsonContract(objectType);
                return base.CreateContract(objectType);
            }
            protected SbsJsonContract CreateSbsJsonContract(Type objectType)
            {
                return new SbsJsonContract(objectType){Converter =  new SbsJsonConverter() };
            }
            protected override JsonProperty CreatePropertyFromConstructorParameter(
               JsonProperty matchingMemberProperty,
               ParameterInfo parameterInfo)
            {
                var property = base.CreatePropertyFromConstructorParameter(matchingMemberProperty, parameterInfo);
                // Uses |= so a parameter the base logic already ignores stays ignored; the
                // attribute can only add exclusion, never remove it.
                property.Ignored |= parameterInfo.GetCustomAttribute<JsonIgnoreAttribute>() != null;
                return property;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // Same rule as for constructor parameters: the attribute can only turn ignoring
                // on.
                property.Ignored |= member.GetCustomAttribute<JsonIgnoreAttribute>() != null;
                return property;
            }
        }



        internal class SbsJsonSerializerSettings : Newtonsoft.Json.JsonSerializerSettings
        {
            public SbsJsonSerializerSettings() : base()
            {
                // Each settings instance gets a new resolver in place of the serializer's default
                // one.
                ContractResolver = new SbsJsonContractResolver();
            }
        }

    }
}
namespace Alsanor.Foundation.Json.Bridge
{
    public class JsonMergeSettings
    {
        private MergeArrayHandling _mergeArrayHandling;

        public MergeArrayHandling MergeArrayHandling
        {
            get { return _mergeArrayHandling; }
            set
            {
                // Accepts only values whose underlying number lies from Concat through Merge; an
                // integer cast to the enum outside that span throws.
                if (value < MergeArrayHandling.Concat || value > MergeArrayHandling.Merge)
                    throw new ArgumentOutOfRangeException("value");

                _mergeArrayHandling = value;
            }
        }
    }
}
