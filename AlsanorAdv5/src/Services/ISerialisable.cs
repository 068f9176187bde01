using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Represents an object which can serialise itself.
    /// </summary>
    public interface ISerialisable
    {
        void Serialise(JsonWriter writer, JsonSerializer serializer);

        /// <summary>
        /// A separate hook from Serialise, for work before the object is written.
        /// </summary>
        void BeforeSerialising();
    }
}
