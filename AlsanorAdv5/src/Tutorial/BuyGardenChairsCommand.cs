/*
 * Looks up the garden chairs item config by its funnel constant id. It injects and runs a
 * placement-entry command with that config at the fixed funnel position. Then it hides the
 * selection grid and arrows and closes the shop popup.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tutorial {
    /// Exits the shop and enters placement for the first Garden Chair.
    public class BuyGardenChairsCommand : ICommand {

        [Inject]
        public ShopPopupController ShopPopupController { get; set; }

        [Inject]
        public InjectionService InjectionService { get; set; }

        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public SelectionViewController SelectionViewController { private get; set; }

        public void Execute() {
            Alsanor.Coroutines.OptionalResult<IsoItemConfig> result = IsoItemConfigService.GetConfig(
                FunnelConstants.GardenChairsId
            );
            var isoItemConfig = result.Value;
            var position = FunnelConstants.GardenChairsPosition;
            // The position comes from the funnel constants rather than from the player, so the
            // chair always enters placement at the same spot.
            InjectionService.Inject(new EnterPlacementIsoItemCommand(isoItemConfig, position)).Execute();
            SelectionViewController.SetGridAndArrowsVisible(false);
            ShopPopupController.Close(true);
        }
    }
}
