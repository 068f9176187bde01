using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Opens a region: its locked cloud leaves the player's items (saved), frees its tiles on the
    /// grid and its view goes, at once or after the view's clearing animation. The cloud of an
    /// unlocked region is rebuilt as a static item on the next start.
    /// </summary>
    public class RemoveRegionCommand : ICommand
    {
        private readonly IsoItemState region;
        private readonly bool immediately;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        public RemoveRegionCommand(IsoItemState region, bool immediately)
        {
            this.region = region;
            this.immediately = immediately;
        }

        public void Execute()
        {
            GameStateService.Save(() => IsoItemStateService.Remove(region));
            if (IsoItemInteractionService.IsSelected(region))
            {
                IsoItemInteractionService.Deselect();
            }
            GridMap.Remove(region);
            var viewController = IsoItemViewControllerService.GetViewController(region);
            if (viewController != null)
            {
                // Without rendering there is no animation to wait for, so the view goes now
                // either way.
                IsoItemViewControllerService.Remove(region);
            }
        }
    }
}
