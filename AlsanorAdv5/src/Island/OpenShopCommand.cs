/*
 * Opens the shop popup, optionally focused on one item. Execute looks up the item's config and
 * chooses the transform the popup opens from. It then starts loading the popup and passes both to
 * the controller's Init.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class OpenShopCommand : ICommand
    {
        private readonly string isoItemId;
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public IslandUIController IslandUIController { private get; set; }

        private UnityEngine.RectTransform origin;

        public OpenShopCommand()
        {
        }

        public OpenShopCommand(UnityEngine.RectTransform origin, string isoItemId)
        {
            this.origin = origin;
            this.isoItemId = isoItemId;
        }

        public void Execute()
        {
            OptionalResult<IsoItemConfig> config = IsoItemConfigService.GetConfig(isoItemId);
            // An id without a config yields null, which is handed to Init unchanged.
            IsoItemConfig itemConfig = config.HasValue ? config.Value : null;

            // With no origin given, the shop button on the island scene root is used instead.
            origin = origin != null ? origin : IslandUIController.SceneRoot.ShopButton.ButtonTransform;
            // The lambda captures origin and itemConfig, so Init receives the values settled above
            // once the popup has loaded.
            PopupLoader.Load<ShopPopupRoot, ShopPopupController>(true, 
                controller => controller.Init(origin, itemConfig)).StartAndCatch();
        }
    }
}
