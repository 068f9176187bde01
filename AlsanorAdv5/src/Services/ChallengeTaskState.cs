/*
 * Holds the saved state of one challenge slot, which challenges call a task, plus small extension
 * queries over it. Newtonsoft.Json serializes the fields under short keys. The public properties
 * are marked JsonIgnore, so each value is written only once, and every setter calls
 * Assert.InWriteMode before it assigns. The extension methods read this state to decide whether a
 * task is finished, how far progress has got, and whether an id repeats the slot's previous task
 * or title.
 */
using System;
using System.ComponentModel;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// In AdV challenges are called tasks.
/// </summary>
namespace Alsanor.Adv5.Services
{
	public static class ChallengeStateExtensions
    {
        /// <summary>
        /// Compares against the id stored from the slot's previous task; the factory uses this to
        /// reject offering the same task id again in that slot.
        /// </summary>
        public static bool WasTaskUsedPreviously(this ChallengeTaskState taskSlotState, int taskId)
        {
            return taskSlotState.PreviousTaskId == taskId;
        }

        public static bool WasTitleUsedPreviously(this ChallengeTaskState taskSlotState, int titleId)
        {
            return taskSlotState.PreviousTitleId == titleId;
        }

        /// <summary>
        /// Casts to float before dividing so the ratio keeps its fraction, then clamps it: 3 of 4
        /// pips gives 0.75, and 6 of 4 gives 1.
        /// </summary>
        public static float Progress01(this ChallengesState state)
        {
            return Mathf.Clamp01((float) state.PipsCollected / state.PipsRequired);
        }

        /// <summary>
        /// Progress must be positive, so a task with requirement 0 and progress 0 does not count as
        /// finished, while progress 5 against requirement 5 does.
        /// </summary>
        public static bool IsFinished(this ChallengeTaskState state)
        {
            return state.Progress > 0 && state.Progress >= state.Requirement;
        }
    }

    public class ChallengeTaskState
    {
		[JsonProperty ("id")]
		[DefaultValue(0)]
		private int taskId = 0;

		[JsonProperty ("tid")]
		[DefaultValue(0)]
		private int titleId = 0;

		[JsonProperty ("progress")]
		[DefaultValue(0)]
		private int progress = 0;

		[JsonProperty ("unseen")]
		[DefaultValue(0)]
		private int unseenProgress = 0;

		[JsonProperty ("req")]
		[DefaultValue(0)]
		private int requirement = 0;

        [JsonProperty("reward")]
        private RewardConfig reward;

        [JsonProperty("pips")]
        private int tokenRewardAmount;

		/// <summary>
		/// Stored through UnixDateTimeConverter as a Unix timestamp; DateTime.MinValue is the
		/// starting value until a due time is assigned.
		/// </summary>
		[JsonConverter (typeof(UnixDateTimeConverter))]
		[JsonProperty ("due")]
		private DateTime waitingDue = DateTime.MinValue;

		[JsonProperty ("prev_id")]
		[DefaultValue(0)]
		private int previousTaskId = 0;

		[JsonProperty ("prev_tid")]
		[DefaultValue(0)]
		private int previousTitleId = 0;

		/// <summary>
		/// Starts as true, while the factory sets it to false on every state it builds.
		/// </summary>
		[JsonProperty ("seen")]
		[DefaultValue(true)]
		private bool wasStateChangeSeen = true;

        [JsonProperty("diff")]
        private ChallengeTaskDifficulty difficulty;

		/// <summary>
		/// The factory fills this with a new Guid in the 32-digit "N" format for task states;
		/// awaiting states never set it, so it stays null there.
		/// </summary>
		[JsonProperty ("uuid")]
		private string uuid;


		[JsonIgnore]
		public int TaskId {
			get { return taskId; }
			set { Assert.InWriteMode (); taskId = value; }
		}

		[JsonIgnore]
		public int TitleId {
			get { return titleId; }
			set { Assert.InWriteMode (); titleId = value; }
		}

		[JsonIgnore]
		public int Progress {
			get { return progress; }
			set { Assert.InWriteMode (); progress = value; }
		}

		[JsonIgnore]
		public int UnseenProgress {
			get { return unseenProgress; }
			set { Assert.InWriteMode (); unseenProgress = value; }
		}

		[JsonIgnore]
		public int Requirement {
			get { return requirement; }
			set { Assert.InWriteMode (); requirement = value; }
		}

        [JsonIgnore]
        public RewardConfig Reward
        {
            get {
                return reward;
            }
            set { Assert.InWriteMode (); reward = value; }
        }

        [JsonIgnore]
        public int TokenRewardAmount
        {
            get {
                return tokenRewardAmount;
            }
            set { Assert.InWriteMode (); tokenRewardAmount = value; }
        }

        [JsonIgnore]
		public DateTime WaitingDue {
			get { return waitingDue; }
			set { Assert.InWriteMode (); waitingDue = value; }
		}

		[JsonIgnore]
		public int PreviousTaskId {
			get { return previousTaskId; }
			set { Assert.InWriteMode (); previousTaskId = value; }
		}

		[JsonIgnore]
		public int PreviousTitleId {
			get { return previousTitleId; }
			set { Assert.InWriteMode (); previousTitleId = value; }
		}

		[JsonIgnore]
		public bool WasStateChangeSeen {
			get { return wasStateChangeSeen; }
			set { Assert.InWriteMode (); wasStateChangeSeen = value; }
		}

        [JsonIgnore]
        public ChallengeTaskDifficulty Difficulty {
            get { return difficulty; }
            set { Assert.InWriteMode(); difficulty = value; }
        }

		[JsonIgnore]
		public string Uuid {
			get { return uuid; }
			set { Assert.InWriteMode (); uuid = value; }
		}
    }
}
