/*
 * Describes an asset bundle read from JSON under short keys, paired with a name and variant from
 * the constructor, and exposed through IBundleInfo.
 */
using Alsanor.Services.AssetBundleManager;
using Newtonsoft.Json;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class JSONBundleInfo : IBundleInfo
    {
        [JsonProperty("u")] public string Url;
        [JsonProperty("c")] uint crc;
        [JsonProperty("s")] uint size;
        [JsonProperty("h")] string hash = string.Empty;

        [JsonIgnore] string baseName;
        [JsonIgnore] string variant;

        public JSONBundleInfo(string baseName, string variant)
        {
            this.baseName = baseName;
            this.variant = variant;
        }

        [JsonIgnore]
        string IBundleInfo.Url { get { return Url; } }

        /// <summary>
        /// Appends the variant after a dot when one is present, so base "ui" with variant "hd"
        /// gives "ui.hd"; a null variant yields the base name alone.
        /// </summary>
        [JsonIgnore]
        public string NominalURL { get { return variant == null ? baseName : baseName + "." + variant; } }

        [JsonIgnore]
        public string Name { get { return baseName; } }

        [JsonIgnore]
        public string Hash { get { return hash; } }

        /// <summary>
        /// Parsed again from the hash string on every access; that string is empty when "h" was
        /// absent.
        /// </summary>
        [JsonIgnore]
        public Hash128 Hash128 { get { return Hash128.Parse(hash); } }

        [JsonIgnore]
        public uint CRC { get { return crc; } }

        [JsonIgnore]
        public uint Size { get { return size; } }

        [JsonIgnore]
        public string Variant { get { return variant; } }

        /// <summary>
        /// Always false for bundles described this way.
        /// </summary>
        [JsonIgnore]
        public bool LazyUpdateAllowed { get { return false; } }
    }
}
