using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Landmark
{
    /// <summary>
    /// Adds one bar of renovation to a landmark, as HatchingIncreaseProgressCommand does for the
    /// aviary: every second bar completes a dot, whose flowers the player gets; the bar that
    /// completes the level's last step starts the upgrade to the next level (its cost paid, its
    /// time running). A watched video ad makes the step an extra shift, else the level's upgrade
    /// duration is the cooldown before the next one. Nothing happens while the landmark can't be
    /// renovated, or when the last step's upgrade can't be paid.
    /// </summary>
    public class LandmarkIncreaseProgressCommand : ICommand
    {
        private readonly NLog.Log Log = NLog.Log.Logger<LandmarkIncreaseProgressCommand>();
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public ChallengesStateService ChallengesStateService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }

        public LandmarkIncreaseProgressCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            var barkState = isoItem.GetBarkState(Scheduler.UtcNow);
            if (barkState != BarkState.RenovationAvailable && barkState != BarkState.ExtraShift)
            {
                Log.Warn("Landmark {0} can't be renovated now", isoItem.Id);
                return;
            }

            var barsPerLevel = isoItem.Config.Landmark.Dots.GetBarsPerLevel(isoItem.Level);
            var completesLevel = isoItem.LevelBarProgress + 1 >= barsPerLevel;
            if (completesLevel && !CurrencyStateService.CanBuy(isoItem.CurrentLevelConfig().Upgrade.Cost))
            {
                Log.Warn("Landmark {0}: the upgrade can't be paid", isoItem.Id);
                return;
            }

            GameStateService.Save(() =>
            {
                ChallengesStateService.ProgressTask(ChallengeTaskIds.LandmarkRenovations);
                isoItem.LevelBarProgress += 1;
                if (isoItem.LevelBarProgress % LandmarkConstants.BarsPerDot == 0)
                {
                    isoItem.LevelDotProgress += 1;
                    if (!completesLevel)
                    {
                        FlowerStateService.AddFlowers(isoItem.Config.Landmark.Dots.FlowersPerDot);
                    }
                }

                if (isoItem.VideoAdState == LandmarkVideoAdState.Watched)
                {
                    InjectionService.Inject(new TrackLandmarkProgressCommand(isoItem, "extrashift")).Execute();
                    isoItem.VideoAdState = LandmarkVideoAdState.Claimed;
                }
                else
                {
                    InjectionService.Inject(new TrackLandmarkProgressCommand(isoItem, "renovate")).Execute();
                    isoItem.StartCooldownTimer(Scheduler.UtcNow.AddSeconds(isoItem.GetUpgradeDuration()));
                    isoItem.VideoAdState = LandmarkVideoAdState.None;
                }
            });

            if (completesLevel)
            {
                InjectionService.Inject(new StartUpgradeIsoItemCommand(isoItem)).Execute();
            }
        }
    }
}
