using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Foundation.Json
{
    /// <summary>
    /// A JSON value that is written and read as raw JSON rather than by reflection over its members.
    /// </summary>
    public abstract class SToken
    {
        public abstract void WriteTo(JsonWriter writer, params JsonConverter[] converters);

        public static JSONNode Load(JsonReader reader)
        {
            return new JSONNode(JToken.ReadFrom(reader));
        }
    }
}
