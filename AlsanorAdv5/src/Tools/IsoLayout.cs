/*
 * Describes a layout file with its raw JSON text, and one placed item's JSON record of grid
 * coordinates, id, size and level.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tools
{
    public class IsoLayout {
        public string FileName;
        public string FilePath;
        public string JsonData;
        public bool IsConnectableTemplate;
    }

    public class IsoLayoutData
    {
        [JsonProperty("x")]
        private int x;
        [JsonProperty("y")]
        private int y;
        /// <summary>
        /// Not serialized itself; the getter builds a new IntVector from the private x and y
        /// fields, which are what the JSON stores.
        /// </summary>
        [JsonIgnore]
        public IntVector Position { get => new IntVector(x, y );  set { x = value.X; y = value.Y; } }
        [JsonProperty("id")]
        public string ItemId;
        [JsonProperty("size")]
        public int GridSize;
        [JsonProperty("level")]
        public int Level;
    }
}
