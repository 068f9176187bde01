/*
 * Unlocks an island in the saved state and, when its mini-island view exists, plays a reveal: it
 * centres the map on the island, uncovers it, waits, then enables its labels. The two-argument
 * constructor lets a caller that already holds the controller skip the lookup. When no controller
 * is found, the unlock is still saved and an empty coroutine is returned.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class UnlockIslandCommand : ICommandAsync
    {
        private readonly IslandId island;
        private MiniIslandController miniIslandController;

        [Inject] public MiniIslandControllerService MiniIslandControllerService { private get; set; }

        [Inject] public IslandMapMovementController IslandMapMovementController { private get; set; }

        [Inject] public IGameStateService GameStateService { private get; set; }

        [Inject] public IslandStateService IslandStateService { private get; set; }

        [Inject] public IslandMapContentController IslandMapContentController { private get; set; }
        
        public UnlockIslandCommand(IslandId island)
        {
            this.island = island;
        }

        public UnlockIslandCommand(IslandId island, MiniIslandController miniIslandController) : this(island)
        {
            this.miniIslandController = miniIslandController;
        }

        public IEnumerator Execute()
        {
            // The unlock is saved first, whether or not a view exists to animate.
            GameStateService.Save(() => IslandStateService.Unlock(island));
            if (miniIslandController == null)
            {
                miniIslandController = MiniIslandControllerService.GetViewController(island);
            }

            if (miniIslandController != null)
            {
                return IslandMapMovementController.CenterAt(miniIslandController.GetCenter()).Yield()
                    .ContinueWith(() =>
                    {
                        miniIslandController.Uncover();
                        // Waits AwaitConstants.WaitOneAndHalfSecond after uncovering, so the
                        // labels appear only after that delay.
                        return AwaitConstants.WaitOneAndHalfSecond;
                    })
                    .ContinueWith(() =>
                        IslandMapContentController.EnableIslandLabels(island)
                    );
            }

            return Coroutines.Empty();
        }
    }
}
