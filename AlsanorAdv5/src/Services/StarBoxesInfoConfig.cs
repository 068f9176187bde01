/*
 * Lists of starbox and mastery box info rows. Both start empty, so an absent key leaves a
 * zero-length array.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class StarBoxesInfoConfig
  {
    [JsonProperty("starbox")]
    public StarBoxItemInfoConfig[] StarBoxItems = new StarBoxItemInfoConfig[0];

    [JsonProperty("mastery_box")]
    public StarBoxItemInfoConfig[] MasteryBoxItems = new StarBoxItemInfoConfig[0];
  }
}
