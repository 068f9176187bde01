using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class StarBoxConfig
  {
    /// <summary>
    ///   The list of starbox items to process.
    /// </summary>
    [JsonProperty("star_boxes")]
    public StarBoxCardConfig[] StarStarBoxes;

    /// <summary>
    /// Stays null when the key is absent, unlike the arrays in StarBoxesInfoConfig.
    /// </summary>
    [JsonProperty("mastery_boxes")]
    public StarBoxCardConfig[] MasteryStarBoxes;

    /// <summary>
    /// The field initializer already gives 15. DefaultValue also lets Json.NET treat 15 as the
    /// default when default-value handling is enabled.
    /// </summary>
    [DefaultValue(15)]
    [JsonProperty("sinject_threshold")]
    public int DropIsoItemThreshold = 15;
  }
}
