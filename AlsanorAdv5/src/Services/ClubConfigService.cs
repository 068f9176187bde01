/*
 * Serves the club settings: creation cost, the chapter that unlocks clubs, the chapter that
 * unlocks creating one, and the avatar color table. Init stores the config and each getter reads
 * through it. Both unlock chapters default to 100 when the JSON omits them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services {
  public class ClubConfig {
    public class ClubCreationConfig {
      [JsonProperty("cost")]
      public CostConfig Cost = new CostConfig();

      [JsonProperty("unlock")]
      public UnlockConfig Unlock = new UnlockConfig();
    }

    public class UnlockConfig {
      [JsonProperty("chapter")]
      [DefaultValue(100)]
      public int Chapter = 100;
    }

    public class ColorConfig {
      [JsonProperty("id")]
      public string Id = "1";

      [JsonProperty("col")]
      public string ColorAsHex = "#DDDDDD";
    }

    [JsonProperty("creation")]
    public ClubCreationConfig ClubCreation = new ClubCreationConfig();

    [JsonProperty("unlock")]
    public UnlockConfig Unlock = new UnlockConfig();

    [JsonProperty("colors")]
    public List<ColorConfig> Colors = new List<ColorConfig>();
  }

  public class ClubConfigService {
    private ClubConfig config;

    public void Init(ClubConfig config) {
      this.config = config;
    }

    public CostConfig GetClubCreationCost() => config.ClubCreation.Cost;

    public int GetClubChapterUnlockRequirement() => config.Unlock.Chapter;

    public int GetClubCreationChapterUnlockRequirement() => config.ClubCreation.Unlock.Chapter;

    /// <summary>
    /// The int id is compared as text, so colorId 3 matches an entry with id "3" but not "03". An
    /// id with no match returns white.
    /// </summary>
    public Color GetAvatarColor(int colorId) {
      var colorIdAsString = colorId.ToString();
      var avatarColor = config.Colors.FirstOrDefault(c => c.Id == colorIdAsString);
      if (avatarColor != null) {
        return avatarColor.ColorAsHex.ToColor();
      }

      return Color.white;
    }
  }
}
