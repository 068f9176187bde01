/*
 * Advances the aviary hatching bar by one step and applies its rewards and cooldown in a single
 * save. It stops with a warning if no phase config or aviary landmark exists, or if the bar is
 * already full. A watched video ad turns the step into an extra shift with no cooldown and marks
 * the ad claimed. Otherwise the step is tracked as a renovation and starts the upgrade cooldown.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    public class HatchingIncreaseProgressCommand : ICommand
    {
        private readonly NLog.Log Log = NLog.Log.Logger<HatchingIncreaseProgressCommand>();
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IScheduler Scheduler { get; set; }
        [Inject] public AviaryStateService AviaryStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public ChallengesStateService ChallengesStateService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }

        public void Execute()
        {
            var birdPhaseConfig = AviaryStateService.GetCurrentBirdPhaseConfig();
            var aviaryLandmark =
                IsoItemStateService.CurrentIsoItems.FirstOrDefault(item => item.Id == LandmarkConstants.AviaryId);

            // Read before the save, so tracking reports the phase in which the step started.
            var birdPhase = AviaryStateService.GetBirdPhase();
            if (birdPhaseConfig.HasNothing || aviaryLandmark == null)
            {
                Log.Warn("Non Valid Conditions !");
                return;
            }

            // With 6 bars per level, progress 5 passes because 6 is not above 6, and progress 6
            // stops.
            if ((AviaryStateService.GetBarProgress() + 1) > AviaryStateService.GetBarsPerLevel())
            {
                Log.Warn("Max Bar already reached !");
                return;
            }

            GameStateService.Save(() =>
            {
                ChallengesStateService.ProgressTask(ChallengesStateService.TaskTypes.AviaryProgress);
                AviaryStateService.IncreaseBarProgress();

                var currentPhaseIsFinished = AviaryStateService.CurrentPhaseIsFinished();
                // Flowers come on every second step, counted after the increase: a step from 3 to
                // 4 adds DotFlowers, a step from 4 to 5 adds none, and a step that finishes the
                // phase adds none.
                var shouldAddFlowers = AviaryStateService.GetBarProgress() % 2 == 0;
                if (!currentPhaseIsFinished && shouldAddFlowers)
                {
                    aviaryLandmark.BaseFlowers += birdPhaseConfig.Value.DotFlowers;
                    FlowerStateService.AddFlowers(birdPhaseConfig.Value.DotFlowers);
                }

                if (AviaryStateService.GetVideoAdState() == LandmarkVideoAdState.Watched)
                {
                    InjectionService
                        .Inject(new TrackLandmarkProgressCommand(aviaryLandmark, "extrashift", birdPhase))
                        .Execute();
                    AviaryStateService.SetVideoAdState(LandmarkVideoAdState.Claimed);
                }
                else
                {
                    InjectionService
                        .Inject(new TrackLandmarkProgressCommand(aviaryLandmark, "renovate", birdPhase))
                        .Execute();
                    // The cooldown ends at the scheduler's UTC now plus Upgrade.Duration seconds.
                    AviaryStateService.StartCooldownTimer(
                        Scheduler.UtcNow.AddSeconds(birdPhaseConfig.Value.Upgrade.Duration));
                    AviaryStateService.SetVideoAdState(LandmarkVideoAdState.None);
                }
            });
        }
    }
}
