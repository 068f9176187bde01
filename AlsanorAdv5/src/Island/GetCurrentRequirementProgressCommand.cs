/*
 * Builds and returns a RequirementProgress snapshot of the player's current state. Execute fills a
 * new object from the injected services: the scheduler's UTC time, coin, diamond and compass
 * balances, mastery and star box counts, energy as a percent, seasonal progress, the global number
 * of the last listed scene, total stars and the star booster amount. Each value is read from its
 * service when Execute runs, and nothing is cached between calls.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Island
{
    public class GetCurrentRequirementProgressCommand : IResultCommand<RequirementProgress>
    {
        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }
        [Inject]
        public StarBoxStateService StarBoxStateService { private get; set; }
        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }
        [Inject]
        public IScheduler Scheduler { private get; set; }
        [Inject]
        public SceneStateService SceneStateService { private get; set; }
        [Inject]
        public StarBoostStateService StarBoostStateService { private get; set; }

        public RequirementProgress Execute()
        {
            RequirementProgress progress = new RequirementProgress();

            progress.CurrentTime = Scheduler.UtcNow;

            progress.Coins = CurrencyStateService.GetUsersAmountOfType(CurrencyType.Coins);
            progress.Diamonds = CurrencyStateService.GetUsersAmountOfType(CurrencyType.Diamonds);
            progress.Compasses = CurrencyStateService.GetUsersAmountOfType(CurrencyType.Compasses);
            progress.MasteryBoxes = StarBoxStateService.GetAmount(BoxType.MasteryBox);
            progress.StarBoxes = StarBoxStateService.GetAmount(BoxType.StarBox);
            progress.EnergyAsPercent = EnergyStateService.GetEnergyInPercent();
            // CurrentSeason is a nullable value. With no current season the progress is reported
            // as 0f, and Value is never read.
            progress.SeasonalProgressAsPercent = SeasonalStateService.CurrentSeason.HasValue ? SeasonalStateService.CurrentSeason.Value.CurrentProgress() : 0f;
            progress.LastPlayableSceneNumber = GetLastUnlockedSceneGlobalNumber();
            progress.StarLevel = SceneStateService.TotalStars;
            progress.StarBoosters = StarBoostStateService.Amount;

            return progress;
        }

        private int GetLastUnlockedSceneGlobalNumber()
        {
            // This takes whichever entry Scenes lists last. On an empty list LastOrDefault yields
            // the default, the null check fails and 0 is returned.
            SceneState lastUnlocked = SceneStateService.Scenes.LastOrDefault();
            return lastUnlocked.IsNotNull() ? lastUnlocked.GetGlobalSceneNumber() : 0;
        }
    }
}
