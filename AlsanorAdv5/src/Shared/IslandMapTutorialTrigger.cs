/*
 * Starts the new-island tutorial command as a coroutine once three things hold: the island feature
 * is available, every region in the current iso items is unlocked, and the second island is still
 * locked.
 */
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandMap;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
    public class IslandMapTutorialTrigger : IFeatureTrigger
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public IslandStateService IslandStateService { private get; set; }

        public bool CanTrigger()
        {
            var isFeatureAvailable = IslandStateService.IsFeatureAvailable;
            var hasUnlockedAllRegions = IsoItemStateService.CurrentIsoItems.AllRegionsUnlocked();
            var secondIslandIsLocked = IslandStateService.IsLocked(IslandId.Island_2);
            // Returns false when either of the first two checks fails; otherwise the result is
            // whether island 2 is locked.
            return !isFeatureAvailable || !hasUnlockedAllRegions ? false : secondIslandIsLocked;
        }

        public void Trigger()
        {
            InjectionService.Inject(new StartNewIslandTutorialCommand()).Execute().StartAndCatch();
        }
    }
}
