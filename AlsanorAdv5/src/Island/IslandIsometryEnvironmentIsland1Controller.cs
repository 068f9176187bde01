/*
 * Builds the first island's isometry scene. It sets up the shared environment for Island_1 and
 * then connects the island's static items to their views. Init first waits for the shared
 * controller to finish loading. It then hides all five static views and walks the current static
 * iso items. For each known config id it injects a controller, starts it with the matching view
 * and item state, and registers the pair with IsoItemViewControllerService. base.Init runs last,
 * after every view has been bound.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class IslandIsometryEnvironmentIsland1Controller : SceneController<IslandIsometryEnvironmentIsland1Controller, IslandIsometryEnvironmentIsland1Root>
    {
        /// <summary>
        /// The island for this scene is fixed here. The default controller, by contrast, reads the
        /// island id from its root.
        /// </summary>
        private const IslandId IslandId = global::Alsanor.Adv5.Services.IslandId.Island_1;
        /// <summary>
        /// Handles the background, camera, bounds, water and regions setup for this scene. It is
        /// created in Init and disposed in Dispose.
        /// </summary>
        private SharedIsometryEnvironmentViewController sharedIsometryEnvironmentViewController;

        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public VisitFriendsStateService VisitFriendsStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        public override IEnumerator Init()
        {
            // Injection fills the new controller's services before its Init uses them.
            sharedIsometryEnvironmentViewController = InjectionService.Inject(new SharedIsometryEnvironmentViewController(SceneRoot.SharedIsometryEnvironmentView));
            // The continuation runs only after the background has loaded and the shared setup has
            // finished. Item views are therefore bound to a ready scene, and base.Init is chained
            // after them.
            return sharedIsometryEnvironmentViewController.Init(IslandId.Island_1).ContinueWith(() =>
            {
                ResetStaticItemViews();
                CreateStaticItemViews();
                return base.Init();
            });
        }

        public override void Dispose()
        {
            sharedIsometryEnvironmentViewController.SafeDispose();
        }

        /// <summary>
        /// Hides every static view up front. A view gets no controller and keeps this inactive
        /// state if its item is missing, has an unknown id, or is the mailbox with its config
        /// switched off.
        /// </summary>
        private void ResetStaticItemViews()
        {
            SceneRoot.IsometryPlaneView.gameObject.SetActive(false);
            SceneRoot.IsometryVisitFriendsBoatView.gameObject.SetActive(false);
            SceneRoot.StorageCargoShipView.gameObject.SetActive(false);
            SceneRoot.IsometryMailboxView.gameObject.SetActive(false);
            SceneRoot.DailyLoginBonusTruckView.gameObject.SetActive(false);
        }

        private void CreateStaticItemViews()
        {
            var staticItems = IsoItemStateService.CurrentIsoItems.FindWithCategory(IsoItemCategory.StaticItem);

            foreach (var item in staticItems)
            {
                // Config ids other than these five are ignored. If two items share an id, each one
                // gets its own controller bound to the same view, and both are registered.
                switch (item.Config.Id)
                {
                    case "visit_friends":
                        InitVisitFriendsBoat(item);
                        break;
                    case "alsanor_network":
                        InitPlane(item);
                        break;
                    case "storage":
                        InitStorageCargoShip(item);
                        break;
                    case "mailbox":
                        InitMailbox(item);
                        break;
                    case "truck":
                        InitDailyLoginBonusTruck(item);
                        break;
                }
            }
        }

        private void InitVisitFriendsBoat(IsoItemState boatItemState)
        {
            var boatController = InjectionService.Inject(new IsometryVisitFriendsBoatController());
            boatController.Init(SceneRoot.IsometryVisitFriendsBoatView, boatItemState);
            // Every Init method ends the same way: it links the item state to its controller in
            // the shared service so other code can look the controller up.
            IsoItemViewControllerService.Add(boatItemState, boatController);
        }
        
        private void InitPlane(IsoItemState planeItemState)
        {
            var componentController = InjectionService.Inject(new IsometryPlaneViewController());
            componentController.Init(SceneRoot.IsometryPlaneView, planeItemState);
            IsoItemViewControllerService.Add(planeItemState, componentController);
        }
        
        private void InitStorageCargoShip(IsoItemState cargoShipState)
        {
            var controller = InjectionService.Inject(new StaticItemViewController());
            controller.Init(SceneRoot.StorageCargoShipView, cargoShipState);
            IsoItemViewControllerService.Add(cargoShipState, controller);
        }
        
        /// <summary>
        /// The mailbox is built only when its config is active. While visiting a friend it gets a
        /// plain StaticItemViewController; otherwise it gets IsometryMailboxController.
        /// </summary>
        private void InitMailbox(IsoItemState mailboxState)
        {
            if (ConstantsConfigService.MailboxConstantsConfig.IsActive)
            {
                if (VisitFriendsStateService.IsVisitingAFriend())
                {
                    var controller = InjectionService.Inject(new StaticItemViewController());
                    controller.Init(SceneRoot.IsometryMailboxView, mailboxState);
                    IsoItemViewControllerService.Add(mailboxState, controller);
                }
                else
                {
                    var mailController = InjectionService.Inject(new IsometryMailboxController());
                    mailController.Init(SceneRoot.IsometryMailboxView, mailboxState);
                    IsoItemViewControllerService.Add(mailboxState, mailController);
                }
            }
        }

        private void InitDailyLoginBonusTruck(IsoItemState truckState)
        {
            var componentController = InjectionService.Inject(new IsometryDailyLoginBonusTruckController());
            componentController.Init(SceneRoot.DailyLoginBonusTruckView, truckState);
            IsoItemViewControllerService.Add(truckState, componentController);
        }
    }
}
