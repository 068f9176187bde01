/*
 * Tracks the player's single time-limited event. Init hands over the persisted
 * TimeLimitedEventState, and AddEvent resets it for a new event config. Other calls then read the
 * event status through the injected scheduler, add progress, record claimed progress and answer
 * availability and reward questions. Start and Complete go through Track, which sends them to the
 * tracking service only for token-variant configs. Progress gains are also reported as income.
 * Init must run before the members that read State.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Core.Extensions;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using NLog;

using Log = NLog.Log;

namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventStateService
    {
        public enum TrackingUserAction
        {
            Start,
            Open,
            Complete,
            Claim,
            Deeplink
        }

        public TimeLimitedEventStateService()
        {
        }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public RandomService RandomService { private get; set; }

        public TimeLimitedEventState State { get; private set; }

        public void Init(TimeLimitedEventState state)
        {
            State = state;
        }

        public bool IsAvailable()
        {
            // The event counts as available in every scheduler status except Unavailable, but only
            // until the player has seen the cooldown.
            return State.GetCurrentEventStatus(Scheduler) != TimeLimitedEventStatus.Unavailable
                   && !State.HasSeenCoolDown;
        }

        public bool CanRewardsBeClaimed()
        {
            return GetRewardsThatCanBeClaimed().Any();
        }

        public List<TimeLimitedEventTokenRewardChoiceConfig> GetRewardsThatCanBeClaimed()
        {
            // Rewards reachable at ClaimedProgress are subtracted from those reachable at
            // Progress; e.g. if progress unlocks A and B and claimed progress unlocks A, only B is
            // returned. Non-token configs return an empty list.
            if (State.Config.IsTokenVariant())
            {
                var claimedRewards = State.Config.TokenVariantConfig.Value.GetRewardsAvailable(State.ClaimedProgress);
                var allRewards = State.Config.TokenVariantConfig.Value.GetRewardsAvailable(State.Progress);
                return allRewards.Except(claimedRewards).ToList();
            }

            return new List<TimeLimitedEventTokenRewardChoiceConfig>();
        }

        public void SetHasSeenNewEvent()
        {
            State.HasSeenNewEvent = true;
        }

        public int GetTokenDropCountFromPlayingScene()
        {
            var dropCount = 0;
            // A drop needs a running token event whose IsTokenFromHo is set and whose progress is
            // not yet complete; otherwise the result is zero.
            if (State.GetCurrentEventStatus(Scheduler) == TimeLimitedEventStatus.Running && State.Config.IsTokenVariant())
            {
                if (State.Config.TokenVariantConfig.Value.IsTokenFromHo && !State.IsProgressComplete())
                {
                    dropCount = CalculateTokenDropCountFromPlayingScene();
                }
            }

            return dropCount;
        }

        public bool IsChallengeEventRunning()
        {
            // Unlike the other checks, this one tests TokenVariantConfig.HasValue directly and
            // requires tokens to come from tasks.
            return State.GetCurrentEventStatus(Scheduler) == TimeLimitedEventStatus.Running
                   && State.Config.TokenVariantConfig.HasValue
                   && State.Config.TokenVariantConfig.Value.IsTokenFromTask
                   && !State.IsProgressComplete();
        }

        public void AddEvent(TimeLimitedEventInstanceConfig timeLimitedEventConfig)
        {
            // Identity and UTC window come from the new config, and progress, claims and both seen
            // flags are cleared so nothing carries over from a previous event.
            State.Uid = timeLimitedEventConfig.Uid;
            State.StartTime =  timeLimitedEventConfig.GetStartTimeUtc();
            State.EndTime = timeLimitedEventConfig.GetEndTimeUtc();

            State.Progress = 0;
            State.ClaimedProgress = 0;
            State.ClaimedRewards.Clear();
            State.HasSeenNewEvent = false;
            State.HasSeenCoolDown = false;

            // Config must be set before Track, which checks it for the token variant and builds
            // its payload from the fields above.
            State.Config = timeLimitedEventConfig;

            Track(TrackingUserAction.Start);
        }

        public void AddProgress(int amount, string source = "")
        {
            // Amounts arriving after completion are dropped untracked, so Complete is sent only by
            // the call that first completes. Progress is not clamped: adding 20 at 90 stores 110.
            if (State.IsProgressComplete())
            {
                return;
            }

            State.Progress += amount;
            TrackTokenIncome(amount, source);

            if (State.IsProgressComplete())
            {
                Track(TrackingUserAction.Complete);
            }
        }

        /// <summary>
        /// Stored as given; GetRewardsThatCanBeClaimed treats it as the lower bound of unclaimed
        /// rewards.
        /// </summary>
        public void SetClaimedProgress(int progress)
        {
            State.ClaimedProgress = progress;
        }

        int CalculateTokenDropCountFromPlayingScene()
        {
            var dropCount = 0;
            // The roll is a float in 0..100 compared with the rate times 100; with TokenPlayRate
            // 0.25, a roll of 25 or less yields TokenPlayValue tokens and a roll of 40 yields
            // none.
            var rnd = RandomService.NextFloat(0f, 100f) <= State.Config.TokenVariantConfig.Value.TokenPlayRate * 100f;
            if (rnd)
            {
                dropCount = State.Config.TokenVariantConfig.Value.TokenPlayValue;
            }

            return dropCount;
        }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public void TrackTokenEvent(TrackingUserAction userAction, int deepLinkChoice = 0, int milestoneClaimed = 0, int rewardChoice = 0, RewardController reward = null)
        {
            // Reward fields are empty or zero without a reward. subtype1 carries deepLinkChoice
            // for Deeplink and milestoneClaimed otherwise. subtype2 is the number of milestone
            // thresholds.
            TrackingService.Track("tle", new Dictionary<string, object>
            {
                { "event_id", State.Uid },
                { "user_action", ActionToTrackingValue(userAction) },
                { "event_type", State.Config.EventType },
                { "event_variant", State.Config.EventVariant },
                { "event_subtype", GetTokenEventSubType() },
                { "item_id", reward.IsNotNull() ? reward.Config.Id : string.Empty },
                { "item_type", reward.IsNotNull() ? reward.Config.Type.ToString() : string.Empty },
                { "quantity", reward.IsNotNull() ? reward.Amount : 0 },
                { "currency_req", GetTokenEventCurrencyRequired() },
                { "collected", State.Progress },
                { "event_status", EventStatusToTrackingValue(State.GetCurrentEventStatus(Scheduler)) },
                { "subtype1", userAction == TrackingUserAction.Deeplink ? deepLinkChoice : milestoneClaimed },
                { "subtype2", State.Config.TokenVariantConfig.Value.TokenMilestoneThresholds.Count },
                { "subtype3", rewardChoice },
                { "ts_start", State.StartTime.ToUnixTimestamp() },
                { "ts_end", State.EndTime.ToUnixTimestamp() },
            });

            // A claim with a reward also produces an income event, so it sends two tracking
            // events.
            if (userAction == TrackingUserAction.Claim && reward != null)
            {
                TrackRewardIncome(reward);
            }
        }

        void Track(TrackingUserAction userAction)
        {
            if (State.Config.IsTokenVariant())
            {
                TrackTokenEvent(userAction);
            }
        }

        int GetTokenEventCurrencyRequired()
        {
            return State.Config.TokenVariantConfig.Value.GetMaxTokensToBeCollected();
        }

        string GetTokenEventSubType()
        {
            // Both flags give "ho_challenges" and IsTokenFromHo alone gives "ho". Without
            // IsTokenFromHo the result is "challenges" whatever IsTokenFromTask says.
            if (State.Config.TokenVariantConfig.Value.IsTokenFromHo)
            {
                if (State.Config.TokenVariantConfig.Value.IsTokenFromTask)
                {
                    return "ho_challenges";
                }
            }

            return !State.Config.TokenVariantConfig.Value.IsTokenFromHo ? "challenges" : "ho";
        }

        string ActionToTrackingValue(TrackingUserAction action)
        {
            switch (action)
            {
                case TrackingUserAction.Start:
                    return "start";
                case TrackingUserAction.Open:
                    return "open";
                case TrackingUserAction.Complete:
                    return "complete";
                case TrackingUserAction.Claim:
                    return "claim";
                case TrackingUserAction.Deeplink:
                    return "deeplink";
            }

            return string.Empty;
        }

        string EventStatusToTrackingValue(TimeLimitedEventStatus status)
        {
            switch (status)
            {
                case TimeLimitedEventStatus.Preview:
                    return "preview";
                case TimeLimitedEventStatus.Running:
                    return "active";
                case TimeLimitedEventStatus.Cooldown:
                    return "cooldown";
            }

            // Statuses not listed here, such as Unavailable, are sent as an empty string.
            return string.Empty;
        }

        void TrackTokenIncome(int amount, string source)
        {
            // Each progress gain is reported as tle_token income tagged with the subtype, the
            // caller's source (empty by default) and the event id.
            var parameter = new Dictionary<string, object>
            {
                {"stype", "token_event"},
                {"stype2", GetTokenEventSubType()},
                {"stype3" , source},
                {"stype4" , State.Uid},
                {"currency" , "tle_token"},
                {"qty" , amount },
            };
            TrackingService.Track("income", parameter);
        }

        void TrackRewardIncome(RewardController reward)
        {
            // The reward's default parameters are kept except stype, stype2 and stype4, which are
            // overwritten.
            var parameter = reward.DefaultTrackingParameters();
            parameter["stype"] = "token_event";
            parameter["stype2"] = GetTokenEventSubType();
            parameter["stype4"] = State.Uid;

            TrackingService.Track("income", parameter);
        }
    }
}
