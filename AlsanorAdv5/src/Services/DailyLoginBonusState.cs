using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Saved daily login bonus: the day to claim next and when the last day was claimed.
    /// DailyRewards, WaitingTime and the clock are not saved; DailyLoginBonusStateService sets them
    /// after loading. Days are shown five to a page.
    /// </summary>
    public class DailyLoginBonusState
    {
        public const int DaysPerPage = 5;

        [DefaultValue(0)]
        [JsonProperty("day")]
        private int dayIndex;

        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("claimed")]
        private DateTime lastClaimed = DateTime.MinValue;

        [JsonProperty("ab")]
        private DailyLoginBonusAbState abState = new DailyLoginBonusAbState();

        [JsonIgnore]
        public RewardConfig[] DailyRewards { get; set; } = new RewardConfig[0];

        [JsonIgnore]
        public TimeSpan WaitingTime { get; set; } = TimeSpan.FromHours(24);

        /// <summary>
        /// The game's clock, for the current day's claim.
        /// </summary>
        [JsonIgnore]
        public Func<DateTime> UtcNow { get; set; } = () => DateTime.UtcNow;

        /// <summary>
        /// The next day to claim; days before it are claimed.
        /// </summary>
        [JsonIgnore]
        public int DayIndex
        {
            get { return dayIndex; }
            set
            {
                Assert.InWriteMode();
                dayIndex = value;
            }
        }

        [JsonIgnore]
        public DateTime LastClaimed
        {
            get { return lastClaimed; }
            set
            {
                Assert.InWriteMode();
                lastClaimed = value;
            }
        }

        [JsonIgnore]
        public DailyLoginBonusAbState AbState
        {
            get { return abState ?? (abState = new DailyLoginBonusAbState()); }
            set
            {
                Assert.InWriteMode();
                abState = value;
            }
        }

        /// <summary>
        /// A claim is allowed once the waiting time since the last claim has passed, while days
        /// are left.
        /// </summary>
        public bool CanClaim(DateTime utcNow)
        {
            return dayIndex < DailyRewards.Length && utcNow >= GetNextClaimTime();
        }

        public DateTime GetNextClaimTime()
        {
            return lastClaimed == DateTime.MinValue ? DateTime.MinValue : lastClaimed + WaitingTime;
        }

        public bool HasClaimed(int day)
        {
            return day < dayIndex;
        }

        public bool IsDaySelected(int day)
        {
            return day == dayIndex;
        }

        public int GetFinalDayIndex()
        {
            return DailyRewards.Length - 1;
        }

        public bool IsFinalDay()
        {
            return IsFinalDay(dayIndex);
        }

        public bool IsFinalDay(int day)
        {
            return day == GetFinalDayIndex();
        }

        /// <summary>
        /// The last day of each page (day 4, 9, ...) and the final day are special.
        /// </summary>
        public bool IsSpecialDay(int day)
        {
            return IsFinalDay(day) || (day + 1) % DaysPerPage == 0;
        }

        /// <summary>
        /// First day of the page that holds the day to claim: day 7 gives 5. Once every day is
        /// claimed it stays on the final day's page.
        /// </summary>
        public int GetFirstDayIndexForCurrentPage()
        {
            var day = Math.Max(0, Math.Min(dayIndex, GetFinalDayIndex()));
            return day / DaysPerPage * DaysPerPage;
        }

        /// <summary>
        /// The final page is the one whose cards reach the final day.
        /// </summary>
        public bool IsFinalPage()
        {
            return GetFirstDayIndexForCurrentPage() + DaysPerPage > GetFinalDayIndex();
        }

        public OptionalResult<RewardConfig> GetRewardConfig(int day)
        {
            return day >= 0 && day < DailyRewards.Length
                ? OptionalResult.Create(DailyRewards[day])
                : OptionalResult<RewardConfig>.None;
        }

        /// <summary>
        /// The reward of the day to claim while it can be claimed, so a day's reward is claimed once.
        /// </summary>
        public OptionalResult<RewardConfig> GetCurrentRewardConfig()
        {
            return CanClaim(UtcNow()) ? GetRewardConfig(dayIndex) : OptionalResult<RewardConfig>.None;
        }
    }
}
