using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventState
    {
        /// <summary>
        /// An empty uid means there is no event, and GetCurrentEventStatus then returns None.
        /// </summary>
        [JsonProperty("uid"), DefaultValue("")] private string uid = string.Empty; // uid of the event instance to load from the event config service

        [JsonProperty("seen"), DefaultValue(false)] private bool hasSeenNewEvent = false; // determines if the event window has been seen by the player

        [JsonProperty("cldn"), DefaultValue(false)] private bool hasSeenCoolDown = false; // determines if the event coodown message has been seen by the player

        [JsonProperty("prg"), DefaultValue(0)] private int progress = 0; // general progress points to go through reward tracks
        [JsonProperty("clmd_prg"), DefaultValue(0)] private int claimedProgress = 0; // depending on the event this will be the amount of minis/tokens collected by the player so far

        [JsonProperty("start"), JsonConverter(typeof(UnixDateTimeConverter))] private DateTime startTime; // start time of the event
        [JsonProperty("end"), JsonConverter(typeof(UnixDateTimeConverter))] private DateTime endTime; // full end time of the event (cooldown plus event duration)

        [JsonProperty("clmd_rwrd")] private List<string> claimedRewards = new List<string>();
        /// <summary>
        /// The list of claimed rewards that code works with. It is copied to claimedRewards before
        /// saving and rebuilt from it after loading.
        /// </summary>
        [JsonIgnore] public GameStateList<string> ClaimedRewards { get; private set; } // each entry is a reward id that has already been claimed by the player
        
        /// <summary>
        /// Not saved; InitTimeLimitedEventCommand sets it again from the uid on each start.
        /// </summary>
        [JsonIgnore] public TimeLimitedEventInstanceConfig Config; // instance config of the current event instance

        [JsonIgnore] public bool HasSeenNewEvent {
            get => hasSeenNewEvent;
            set {
                Assert.InWriteMode();
                hasSeenNewEvent = value;
            }
        }

        [JsonIgnore] public bool HasSeenCoolDown {
            get => hasSeenCoolDown;
            set {
                Assert.InWriteMode();
                hasSeenCoolDown = value;
            }
        }

        [JsonIgnore] public string Uid {
            get => uid;
            set {
                Assert.InWriteMode();
                uid = value;
            }
        }

        [JsonIgnore] public int Progress {
            get => progress;
            set {
                Assert.InWriteMode();
                progress = value;
            }
        }

        [JsonIgnore] public int ClaimedProgress {
            get => claimedProgress;
            set {
                Assert.InWriteMode();
                claimedProgress = value;
            }
        }

        [JsonIgnore] public DateTime StartTime {
            get => startTime;
            set {
                Assert.InWriteMode();
                startTime = value;
            }
        }

        [JsonIgnore] public DateTime EndTime {
            get => endTime;
            set {
                Assert.InWriteMode();
                endTime = value;
            }
        }

        /// <summary>
        /// Builds ClaimedRewards for a state made in code, the same way loading does.
        /// </summary>
        public TimeLimitedEventState()
        {
            OnDeserialized(new System.Runtime.Serialization.StreamingContext());
        }

        [System.Runtime.Serialization.OnSerializing]
        private void OnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            claimedRewards = ClaimedRewards.ToList();
        }

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            ClaimedRewards = new GameStateList<string>(claimedRewards);
        }
    }

    public static class TimeLimitedEventStateExtensions {
        
        /// <summary>
        /// Timeline: Preview from StartTime minus PreviewDurationInHours up to StartTime, then
        /// Running until EndTime, then Cooldown for CooldownInHours, then None. Example: with start
        /// at 12:00, a 2 hour preview, end at 18:00 and a 4 hour cooldown, 11:00 is Preview, 15:00
        /// is Running, 20:00 is Cooldown and 23:00 is None.
        /// </summary>
        public static TimeLimitedEventStatus GetCurrentEventStatus(this TimeLimitedEventState state, Adv5.Core.IScheduler scheduler)
        {
            if (state.Uid.IsNullOrEmpty() || state.Config == null) { return TimeLimitedEventStatus.None; } //early outs
            
            var currentDateTime = scheduler.UtcNow;

            //resolve un-sequential times
            if (currentDateTime >= state.StartTime.AddHours(-state.Config.PreviewDurationInHours) && 
                currentDateTime < state.StartTime)
            {
                return TimeLimitedEventStatus.Preview;
            }

            if (currentDateTime >= state.StartTime && currentDateTime < state.EndTime)
            {
                return TimeLimitedEventStatus.Running;
            }

            if (currentDateTime >= state.EndTime)
            {
                if (currentDateTime < state.EndTime.AddHours(state.Config.CooldownInHours)) { return TimeLimitedEventStatus.Cooldown; }
            }
            return TimeLimitedEventStatus.None;
        }

        public static bool IsProgressComplete(this TimeLimitedEventState state)
        {
            // Only the token variant can be complete, and the check uses Progress, not
            // ClaimedProgress.
            return state.Config.IsTokenVariant() && state.Progress >= state.Config.TokenVariantConfig.Value.GetMaxTokensToBeCollected();
        }

        /// <summary>
        /// True for every index below the claimed count, regardless of which reward ids were
        /// stored.
        /// </summary>
        public static bool IsRewardClaimed(this TimeLimitedEventState state, int rewardIndex)
        {
            return rewardIndex < state.ClaimedRewards.Count;
        }
    }
}
