/*
 * One character's id, name, hex color and volume from JSON. An extension converts the hex string
 * to a Unity Color through the ToColor helper.
 */
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class CharacterConfig
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("name")]
        public string Name;

        [JsonProperty("color")]
        public string ColorAsHex;
        
        [JsonProperty("vol")]
        public int Volume;
    }
    
    public static class CharacterConfigExtensions 
    {
        public static Color GetColor(this CharacterConfig config)
        {
            return config.ColorAsHex.ToColor();
        }
    }
}
