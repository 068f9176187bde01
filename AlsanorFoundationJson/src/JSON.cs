using Newtonsoft.Json;

namespace Alsanor.Foundation.Json
{
    /// <summary>
    /// Serializes through the library's settings: JSON nodes as raw JSON, the library's
    /// [JsonIgnore] honoured.
    /// </summary>
    public static class JSON
    {
        /// <param name="formatVersion">The version of the data's format, kept by the caller beside the data.</param>
        public static string Serialize(object value, bool indented = false, int formatVersion = 0)
        {
            return JsonConvert.SerializeObject(value, indented ? Formatting.Indented : Formatting.None,
                new Settings.SbsJsonSerializerSettings());
        }

        public static JSONNode Deserialize(string json)
        {
            return Deserialize<JSONNode>(json);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, new Settings.SbsJsonSerializerSettings());
        }
    }
}
