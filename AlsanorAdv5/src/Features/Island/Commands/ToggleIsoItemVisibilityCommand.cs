/*
 * Switches an iso item's view on or off: Execute looks up the item's view controller through the
 * injected service and sets the view's game object active to match the stored flag.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Features.Island.Commands
{
    public class ToggleIsoItemVisibilityCommand : ICommand
    {
        private readonly bool visible;
        private readonly IsoItemState isoItem;

        public ToggleIsoItemVisibilityCommand(IsoItemState isoItem, bool visible)
        {
            this.isoItem = isoItem;
            this.visible = visible;
        }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        public void Execute()
        {
            var isoItemViewController = IsoItemViewControllerService.GetViewController(isoItem);
            if (isoItemViewController != null)
            {
                // Skipped when the service returns no controller for the item, so the command does
                // nothing in that case.
                isoItemViewController.View.gameObject.SetActive(visible);
            }
        }
    }
}
