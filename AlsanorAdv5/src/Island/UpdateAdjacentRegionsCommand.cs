/*
 * Refreshes the adjacent-region tints for every current region item that has a view controller,
 * and asks the regions controller to redraw the cloud mask after each one.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class UpdateAdjacentRegionsCommand : ICommand {

        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }
        
        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        
        [Inject]
        public IsometryRegionsController IsometryRegionsController { private get; set; }
            
        public void Execute()
        {
            IsoItemStateService.CurrentIsoItems
                .FindWithCategory(IsoItemCategory.Region)
                .ForEach(UpdateNeighbor);
        }

        private void UpdateNeighbor(IsoItemState isoItem)
        {
            // Items without a controller are skipped; the direct cast expects every region item's
            // controller to be an IsoItemRegionViewController.
            var viewController = (IsoItemRegionViewController)IsoItemViewControllerService.GetViewController(isoItem);
            if (viewController != null)
            {
                viewController.UpdateAdjacentRegions();
                IsometryRegionsController.SetDirty();
            }
        }
    }
}
