/*
 * One volume's id, hex color string and chapter range; the id is the lookup key in
 * VolumeConfigService.
 */
using Alsanor.Adv5.Core;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class VolumeConfig
    {
        [JsonProperty("id")] public int Id;

        [JsonProperty("color")] public string ColorAsHex;
        
        [JsonProperty("range")] [JsonConverter(typeof(IntRangeConverter))] 
        public IntRange ChapterRange;
    }
}
