/*
 * Maps scoring settings from JSON: a list of bonus blocks under boni, plus a shared item score
 * array. Each bonus block holds a star count, a streak bonus, and time, hint, accuracy and chain
 * entries. Each entry has a start score, a penalty and a minimum, and the time entry adds a
 * penalty interval.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{

    public class SceneScoringBonusConfig
    {
        [JsonProperty("stars")]
        public int Stars;
        
        [JsonProperty("streak_bonus")]
        public int PerfectBonus;

        /// <summary>
        /// Not read from JSON, so it stays empty unless assigned in code.
        /// </summary>
        [JsonIgnore]
        public int[] ItemScores = new int[0];
        
        [JsonProperty("time")]
        public TimeBonusConfig TimeBonus = new TimeBonusConfig();

        [JsonProperty("hint")]
        public ScoreBonusConfig HintBonus = new ScoreBonusConfig();
        
        [JsonProperty("accuracy")]
        public ScoreBonusConfig AccuracyBonus = new ScoreBonusConfig();

        [JsonProperty("chain")]
        public ScoreBonusConfig ChainBonus = new ScoreBonusConfig();
        
        public class ScoreBonusConfig
        {
            [JsonProperty("start")]
            public int StartScore;
            
            [JsonProperty("penalty")]
            public int Penalty;
            
            [JsonProperty("min")]
            public int MinimumScore;
        }
        public class TimeBonusConfig : ScoreBonusConfig
        {
            [JsonProperty("penalty_interval")]
            public float PenaltyInterval;
        }
    }

    public class SceneScoringConfig
    {
        /// <summary>
        /// Has no initializer, so it is null when the JSON lacks boni.
        /// </summary>
        [JsonProperty("boni")]
        public List<SceneScoringBonusConfig> Boni;

        [JsonProperty("item_scores")]
        public int[] ItemScores = new int[0];
    }
}
