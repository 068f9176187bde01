/*
 * Sets up an island that has no island-specific items. The shared environment is loaded for the
 * island id the scene root supplies, and then only the storage cargo ship is bound. The ship view
 * is hidden first. It gets a controller, registered with IsoItemViewControllerService, only when
 * the current iso items contain a storage item. base.Init runs after that.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class IslandIsometryEnvironmentIslandDefaultController : SceneController<IslandIsometryEnvironmentIslandDefaultController, IslandIsometryEnvironmentIslandDefaultRoot>
    {
        private SharedIsometryEnvironmentViewController sharedIsometryEnvironmentViewController;
        
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        public override IEnumerator Init()
        {
            sharedIsometryEnvironmentViewController = InjectionService.Inject(new SharedIsometryEnvironmentViewController(SceneRoot.SharedIsometryEnvironmentView));
            // SceneRoot.IslandId comes from the concrete root subclass, for example Island_2 for
            // IslandIsometryEnvironmentIsland2Root.
            return sharedIsometryEnvironmentViewController.Init(SceneRoot.IslandId).ContinueWith(() =>
            {
                CreateStorageItemView();
                return base.Init();
            });
        }

        public override void Dispose()
        {
            sharedIsometryEnvironmentViewController.SafeDispose();
        }

        private void CreateStorageItemView()
        {
            SceneRoot.StorageCargoShipView.gameObject.SetActive(false);

            // Looks the item up by config id, whereas the first island's controller filters by
            // category.
            var storageItemResult = IsoItemStateService.CurrentIsoItems.FindUniqueItemWithConfigId("storage");
            
            if (storageItemResult.HasValue)
            {
                var storageItemState = storageItemResult.Value;
                var controller = InjectionService.Inject(new StaticItemViewController());
                controller.Init(SceneRoot.StorageCargoShipView, storageItemState);
                IsoItemViewControllerService.Add(storageItemState, controller);
            }
        }
    }
}
