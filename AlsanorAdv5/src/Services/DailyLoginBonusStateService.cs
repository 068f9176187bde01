using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The daily login bonus over the saved DailyLoginBonusState: one reward a day from the
    /// configured list, delivered by the truck once the waiting time since the last claim has
    /// passed.
    /// </summary>
    public class DailyLoginBonusStateService
    {
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public DailyLoginBonusConfigService DailyLoginBonusConfigService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        public DailyLoginBonusState State { get; protected set; }

        /// <summary>
        /// Hands the configured rewards to the state. A player not yet assigned to the feature
        /// gets it enabled when a config exists.
        /// </summary>
        public void Init(DailyLoginBonusState state)
        {
            State = state;
            State.UtcNow = () => Scheduler.UtcNow;
            var config = DailyLoginBonusConfigService.Config;
            State.DailyRewards = config.HasValue && config.Value != null && config.Value.DailyRewards != null
                ? config.Value.DailyRewards
                : new RewardConfig[0];

            if (State.AbState.FeatureState == DailyLoginBonusAbState.Feature.Unset && State.DailyRewards.Length > 0)
            {
                GameStateService.ManipulateGameState(() => State.AbState.FeatureState = DailyLoginBonusAbState.Feature.Enabled);
            }
        }

        /// <summary>
        /// Enabled for the player and days left to claim.
        /// </summary>
        public bool IsFeatureAvailableAndRunning()
        {
            return State != null && State.AbState.FeatureEnabled && State.DayIndex < State.DailyRewards.Length;
        }

        /// <summary>
        /// The truck stands on the island while today's reward can be claimed.
        /// </summary>
        public bool IsTruckAvailable()
        {
            return IsFeatureAvailableAndRunning() && State.CanClaim(Scheduler.UtcNow);
        }

        /// <summary>
        /// Marks today's reward claimed and moves on to the next day. Does nothing while no claim
        /// is allowed.
        /// </summary>
        public void ClaimReward()
        {
            if (!State.CanClaim(Scheduler.UtcNow)) return;

            State.LastClaimed = Scheduler.UtcNow;
            State.DayIndex++;
        }
    }
}
