using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Foundation.Json
{
    /// <summary>
    /// A parsed JSON value: an object, an array or a plain value. A missing key or index gives null.
    /// </summary>
    public class JSONNode : SToken
    {
        private readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        public JSONNode this[string key]
        {
            get
            {
                var child = (token as JObject)?[key];
                return child == null ? null : new JSONNode(child);
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                var array = token as JArray;
                return array == null || index < 0 || index >= array.Count ? null : new JSONNode(array[index]);
            }
        }

        /// <summary>
        /// The children in order: the values of an object, the items of an array.
        /// </summary>
        public IList<JSONNode> AsCollection()
        {
            IEnumerable<JToken> children = token is JObject o ? o.Properties().Select(p => p.Value) : token.Children();
            return children.Select(c => new JSONNode(c)).ToList();
        }

        /// <summary>
        /// A string value as it is; any other value as its JSON text.
        /// </summary>
        public string AsString()
        {
            return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public string GetString(string key, string defaultValue)
        {
            var child = this[key];
            return child == null || child.token.Type == JTokenType.Null ? defaultValue : child.AsString();
        }

        public override void WriteTo(JsonWriter writer, params JsonConverter[] converters)
        {
            token.WriteTo(writer, converters);
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
