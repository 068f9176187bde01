using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class PlayerProfileConfig
    {
        [JsonProperty("avatars")]
        public List<AvatarConfig> AvatarConfigs = new List<AvatarConfig>();

        public class AvatarConfig
        {
            [JsonProperty("id")]
            public int Id;
            [JsonProperty("col")]
            public string BackgroundColorAsHex;
        }
    }

    public class PlayerProfilesConfigService
    {
        private readonly Dictionary<int, Color> avatarColorMapping = new Dictionary<int, Color>();
        private readonly Color DefaultColor = ColorExtensions.ToColor("FFE17EFF");

        public void Init(PlayerProfileConfig config)
        {
            foreach (var avatar in config.AvatarConfigs)
            {
                avatarColorMapping.Add(
                    avatar.Id,
                    avatar.BackgroundColorAsHex.ToColor());
            }
        }

        public Color GetColorForAvatarId(int id)
        {
            if (!avatarColorMapping.TryGetValue(id, out var lookup))
            {
                lookup = DefaultColor;
            }

            return lookup;
        }

        public List<int> GetAvailableAvatarIds()
        {
            return avatarColorMapping.Keys.ToList();
        }
    }
}
