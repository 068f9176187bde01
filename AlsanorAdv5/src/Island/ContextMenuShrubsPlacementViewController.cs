/*
 * Reuses the base placement menu and changes only what Confirm does: it tries to place a shrub for
 * the current item.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class ContextMenuShrubsPlacementViewController : ContextMenuPlacementViewController
    {
        public ContextMenuShrubsPlacementViewController(ContextMenuPlacementView view) : base(view) { }

        #region Protected
        protected override void OnConfirm()
        {
            // Handlers come off first so the buttons stay inert while the command runs;
            // AddListeners is passed to the command as a callback.
            RemoveListeners();
            InjectionService.Inject(new TryPlaceShrubCommand(isoItem, AddListeners)).Execute();
        }
        #endregion
    }
}
