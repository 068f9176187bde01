using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using Features.Island.Fauna;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The player's own island, the game's main screen, opened by the start and by every way back
    /// from a scene (each shows the loading screen first and leaves it to the island to hide).
    /// Before its sub-scenes load, the view config is set up, the grid of the current island laid,
    /// the mailbox fetches the letters due (so the mailbox shows them on arrival)
    /// and the island's music started; once they are loaded, the current island's scenery is
    /// loaded, every other item gets its view and its tooltips, the truck shows while the daily
    /// login bonus is on, the storage is loaded, its touches are wired, the
    /// floating texts follow the island's camera, the loading screen goes, a scene the player's
    /// stars or flowers unlock is unlocked and announced, the sale due is started (its button
    /// shown), and the funnel's part on the island (for a new player) and then the features due
    /// on arrival are triggered. The back key on the island asks
    /// whether to quit the game.
    /// </summary>
    public class IslandController : SceneController<IslandController, IslandRoot, IslandContext>, IBackButtonHandler
    {
        private static readonly NLog.Log log = NLog.Log.Logger<IslandController>();

        [Inject] public IslandViewConfigService IslandViewConfigService { private get; set; }
        [Inject] public IslandStateService IslandStateService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public FeatureTriggerController FeatureTriggerController { private get; set; }

        private IslandPopupStackListener popupStackListener;

        public override IEnumerator Init()
        {
            IslandViewConfigService.Init(SceneRoot.IslandViewConfig);
            InjectionService.Inject(new InitGridmapCommand(IslandStateService.State.CurrentIsland)).Execute();
            InjectionService.Inject(new Alsanor.Adv5.Mailbox.FetchMailCommand()).Execute();
            InjectionService.Inject(new DownloadAndPlayMusicCommand(AssetBundleConstants.IslandMusicName)).Execute();
            return base.Init();
        }

        public override IEnumerator ChildrenInitialized()
        {
            var isometry = SceneLoader.GetLoadedController<IslandIsometryController>();
            // The scenery first: it carries the views of its static items (boat, plane, truck...),
            // the other items get theirs after it.
            return LoadEnvironment()
                .ContinueWith(() => ReceiveShrubs())
                .ContinueWith(() => isometry.CreateIsoItemViews())
                .ContinueWith(() => InjectionService.Inject(new Alsanor.Adv5.IslandMap.PrepareIslandCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject(new UpdateDailyLoginBonusTruckCommand()).Execute())
                .ContinueWith(() => SceneLoader.LoadSubScenes(this, SceneRoot.GetPostLoadSubScenes()))
                .ContinueWith(() => InjectionService.Inject(new TryLoadingBirdControllerCommand()).Execute())
                .ContinueWith(() =>
                {
                    InitStorageInteraction(isometry);
                    SceneLoader.GetLoadedController<IslandUIController>().SetupFloatingText(isometry.SceneRoot.IsoCamera);
                    popupStackListener = InjectionService.Inject(new IslandPopupStackListener());
                    PopupLoader.RegisterStackListener(popupStackListener);
                })
                .ContinueWith(() => HideLoadingScreen())
                .ContinueWith(() => AnnounceUnlockedScene())
                .ContinueWith(() => InjectionService.Inject(new Alsanor.Adv5.LifeCycleSales.ActivateSaleCommand()).Execute())
                .ContinueWith(() => TriggerFeatures());
        }

        public void OnBackButton()
        {
            PopupLoader.Load<QuitPopupRoot, QuitPopupController>(true, controller => controller.Init()).StartAndCatch();
        }

        /// <summary>
        /// The funnel's part on the island, where a new player is at it, then the features due on
        /// arrival; the island is ready meanwhile.
        /// </summary>
        private void TriggerFeatures()
        {
            InjectionService.Inject(new Tutorial.StartFunnelIslandTutorialCommand()).Execute()
                .ContinueWith(() => FeatureTriggerController.Trigger(TriggerOrigin.IslandLoaded))
                .StartAndCatch();
        }

        /// <summary>
        /// The views go with the island's scenes, so their controllers are let go too: the next
        /// island load makes new ones.
        /// </summary>
        public override void Dispose()
        {
            PopupLoader.UnregisterStackListener(popupStackListener);
            IsoItemViewControllerService.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The current island's own scenery (IslandIsometryEnvironmentIsland{n}Root, which switching
        /// islands unloads and loads in its turn) as one of the island's sub-scenes; nothing when
        /// the build has no root for it. Scenery whose background can't be had leaves the island
        /// without it rather than without the island.
        /// </summary>
        private IEnumerator LoadEnvironment()
        {
            var environment = IslandStateService.State.CurrentIsland.GetSceneRoot();
            if (environment == null)
            {
                return Coroutines.Coroutines.Empty();
            }
            return SceneLoader.LoadSubScenes(this, new[] { environment })
                .Catch((Exception e) => log.Warn("The scenery of {0} did not load: {1}", environment.Name, e.Message));
        }

        /// <summary>
        /// The shrubs that friends gave since the last arrival stand on the island before the
        /// items get their views; a failed read leaves them for the next arrival.
        /// </summary>
        private IEnumerator ReceiveShrubs()
        {
            return InjectionService.Inject(new VisitFriendsMessageExecutionCommand()).Execute()
                .Catch((Exception e) => log.Warn("The friends' shrubs were not read: {0}", e.Message));
        }

        /// <summary>
        /// The storage, loaded after the island, takes its drags from its list onto the island and
        /// the touches on the island while it is open; until then the island's own taps and drags
        /// rule.
        /// </summary>
        private void InitStorageInteraction(IslandIsometryController isometry)
        {
            var storage = SceneLoader.GetLoadedController<StorageController>();
            storage.InitMovementController();
            storage.InitIsometryInteraction(isometry.SceneRoot.StorageTouchInteractionReceiver);
            var touchController = InjectionService.Inject(new IslandTouchController());
            touchController.Init(isometry.SceneRoot.IsoCamera);
            isometry.SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(touchController.OnPointerClick);
            isometry.SceneRoot.TouchInteractionReceiver.OnBeginDragAction.AddListener(touchController.OnBeginDrag);
            isometry.SceneRoot.TouchInteractionReceiver.OnDragAction.AddListener(touchController.OnDrag);
            isometry.SceneRoot.TouchInteractionReceiver.OnEndDragAction.AddListener(touchController.OnEndDrag);
            isometry.ToggleTouchInteraction(IslandIsometryController.TouchInteraction.Default);
        }

        /// <summary>
        /// The loading screen that the way here showed, when it is loaded at all.
        /// </summary>
        private IEnumerator HideLoadingScreen()
        {
            var loadingController = SceneLoader.GetLoadedController<LoadingController>();
            return loadingController == null ? Coroutines.Coroutines.Empty() : loadingController.Hide();
        }

        private void AnnounceUnlockedScene()
        {
            var unlocked = InjectionService.Inject(new SceneBrowser.UnlockAvailableSceneCommand()).Execute();
            if (unlocked != null)
            {
                PopupLoader.Load<SceneUnlockPopupRoot, SceneUnlockPopupController>(controller => controller.Init(unlocked)).StartAndCatch();
            }
        }
    }
}
