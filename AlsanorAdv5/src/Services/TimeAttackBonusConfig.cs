/*
 * Bonus settings for time attack: per-item scores, hint and accuracy bonuses, a completion time
 * bonus, a scene bonus and bonus-bar drain durations. Each top-level member starts as an empty
 * array or a new object, so absent JSON keys leave these defaults instead of null.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class TimeAttackBonusConfig
  {
    [JsonProperty("item_scores")]
    public int[] ItemScores = new int[0];

    [JsonProperty("hint")]
    public SceneScoringBonusConfig.ScoreBonusConfig HintBonus = new SceneScoringBonusConfig.ScoreBonusConfig();

    [JsonProperty("accuracy")]
    public SceneScoringBonusConfig.ScoreBonusConfig AccuracyBonus = new SceneScoringBonusConfig.ScoreBonusConfig();

    [JsonProperty("completion")]
    public CompletionBonusConfig CompletionBonus = new CompletionBonusConfig();

    [JsonProperty("scene")]
    public SceneBonusConfig SceneBonus = new SceneBonusConfig();

    [JsonProperty("chain")]
    public BonusBarTimingConfig BonusBarTiming = new BonusBarTimingConfig();

    public class CompletionBonusConfig
    {
      [JsonProperty("time")]
      public int TimeBonus;
    }

    public class SceneBonusConfig
    {
      [JsonProperty("bonus")]
      public int Bonus;
    }

    public class BonusBarTimingConfig
    {
      /// <summary>
      /// Read from the "times" key under "chain".
      /// </summary>
      [JsonProperty("times")]
      public int[] DrainDurations = new int[0];
    }
  }
}
