/*
 * Top-level time attack settings: general options, bonuses under "boni" and per-difficulty
 * entries, each defaulting to a new object or an empty array.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class TimeAttackConfig
  {
    [JsonProperty("general")]
    public TimeAttackGeneralConfig GeneralConfig = new TimeAttackGeneralConfig();

    [JsonProperty("boni")]
    public TimeAttackBonusConfig BonusConfig = new TimeAttackBonusConfig();

    [JsonProperty("difficulties")]
    public TimeAttackDifficultyConfig[] Difficulties = new TimeAttackDifficultyConfig[0];
  }
}
