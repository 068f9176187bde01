/*
 * Keeps the player's lifetime accomplishment counters and records in a serializable state object,
 * and exposes them through a service that reads and updates them. The service holds the one
 * AccomplishmentsState passed to Init and forwards each increment, set and get to its properties,
 * whose setters run Core.Assert.InWriteMode before storing. Each value lives in a private field
 * that carries both Unity's SerializeField and a short JSON key, while the public properties are
 * JsonIgnore, so each value is written once per format. Only the days-played figure is computed
 * rather than stored, from the scheduler's clock and the creation time given by MetaStateService.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    [System.Serializable]
    public class AccomplishmentsState
    {
        [UnityEngine.SerializeField]
        [JsonProperty("hs_leads")]
        private int hs_leads;

        [JsonIgnore]
        public int RankedFirstCount
        {
            get =>
                hs_leads;
            set {
                Core.Assert.InWriteMode();
                hs_leads = value;
            }
        }

        [UnityEngine.SerializeField]
        [JsonProperty("hs")]
        private long hs;

        [JsonIgnore]
        public long HighestScore
        {
            get => hs;
            set {
                Core.Assert.InWriteMode();
                hs = value;
            }
        }

        [UnityEngine.SerializeField]
        [JsonProperty("ho_rounds")]
        private int ho_rounds;

        [JsonIgnore]
        public int PlayedHoScenesCount
        {
            get => ho_rounds;
            set {
                Core.Assert.InWriteMode();
                ho_rounds = value;
            }
        }

        [UnityEngine.SerializeField]
        [JsonProperty("shrubs")]
        private int shrubs;

        [JsonIgnore]
        public int GiftedShrubsCount
        {
            get => shrubs;
            set {
                Core.Assert.InWriteMode();
                shrubs = value;
            }
        }

        [UnityEngine.SerializeField]
        [JsonProperty("perfect")]
        private int perfect;

        [JsonIgnore]
        public int PerfectCount
        {
            get => perfect;
            set {
                Core.Assert.InWriteMode();
                perfect = value;
            }
        }

        [UnityEngine.SerializeField]
        [JsonProperty("lm_lvls")]
        private int lm_lvls;

        [JsonIgnore]
        public int LandmarkLevels
        {
            get => lm_lvls;
            set {
                Core.Assert.InWriteMode();
                lm_lvls = value;
            }
        }

        /// <summary>
        /// Starts at int.MaxValue rather than 0, so until a duration has been stored, any measured
        /// duration is smaller. The DefaultValue attribute names the same number for the JSON
        /// serializer.
        /// </summary>
        [UnityEngine.SerializeField]
        [JsonProperty("ho_pt")]
        [System.ComponentModel.DefaultValue(int.MaxValue)]
        private int ho_pt = int.MaxValue; 

        [JsonIgnore]
        public int FastestPlayedSceneDuration
        {
            get => ho_pt;
            set {
                Core.Assert.InWriteMode();
                ho_pt = value;
            }
        }

        
        [UnityEngine.SerializeField]
        [JsonProperty("ho_unlocked")]
        private int ho_unlocked;

        [JsonIgnore]
        public int HighestUnlockedHoScene 
        { 
            get => ho_unlocked;
            set {
                Core.Assert.InWriteMode();
                ho_unlocked = value;
            }
        }
    }

    public class AccomplishmentsStateService
    {
        /// <summary>
        /// Null until Init is called, and every method except GetTotalDaysPlayed dereferences it,
        /// so Init must run first.
        /// </summary>
        private AccomplishmentsState state;

        [Inject]
        public MetaStateService MetaStateService { private get; set; }

        [Inject]
        public Core.IScheduler Scheduler { private get; set; }

        public void Init(AccomplishmentsState accomplishmentsState)
        {
            state = accomplishmentsState;
        }

        /// <summary>
        /// Goes through the property, so the write-mode assertion runs on each increment just as it
        /// does on direct sets.
        /// </summary>
        public void IncrementRankedFirstCount()
        {
            state.RankedFirstCount++;
        }

        /// <summary>
        /// Stores the value as given, without comparing it to the current highest score.
        /// </summary>
        public void SetHighestEarnedScore(long value)
        {
            state.HighestScore = value;
        }

        public void IncrementPerfectScenesCount()
        {
            state.PerfectCount++;
        }

        public void SetLandmarkLevel(int value)
        {
            state.LandmarkLevels = value;
        }

        /// <summary>
        /// The value is taken as milliseconds, matching
        /// GetFastestPlayedSceneDurationInMilliseconds. Like the other setters, it overwrites
        /// without comparison.
        /// </summary>
        public void SetFastestPlayedSceneDuration(int milliseconds)
        {
            state.FastestPlayedSceneDuration = milliseconds;
        }

        public void IncrementPlayedHoScenesCount()
        {
            state.PlayedHoScenesCount++;
        }

        public void SetHighestUnlockedHoScene(int sceneNumber)
        {
            state.HighestUnlockedHoScene = sceneNumber;
        }

        public void IncrementGiftedShrubsCount()
        {
            state.GiftedShrubsCount++;
        }

        public long GetHighestEarnedScore()
        {
            return state.HighestScore;
        }

        public int GetFastestPlayedSceneDurationInMilliseconds()
        {
            return state.FastestPlayedSceneDuration;
        }

        public int GetRankedFirstCount()
        {
            return state.RankedFirstCount;
        }

        public int GetPerfectedScenesCount()
        {
            return state.PerfectCount;
        }

        public int GetLandmarkLevels()
        {
            return state.LandmarkLevels;
        }

        public int GetTotalPlayedHoScenes()
        {
            return state.PlayedHoScenesCount;
        }

        /// <summary>
        /// Counts whole days since the creation timestamp. TimeSpan.Days truncates, so 1 day and 23
        /// hours gives 1, and a timestamp less than a day old gives 0.
        /// </summary>
        public int GetTotalDaysPlayed()
        {
            return (Scheduler.UtcNow - MetaStateService.CreatedTimestamp()).Days;
        }

        public int GetTotalGiftedShrubs()
        {
            return state.GiftedShrubsCount;
        }

        public int GetHighestUnlockedHoScene()
        {
            return state.HighestUnlockedHoScene;
        }
    }
}
