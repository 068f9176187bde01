/*
 * Runs a one-time guided storage tutorial on the island scene. It points at the cargo ship, opens
 * storage, has the player store one chosen item, has them drag a stored item back out and place
 * it, and then asks them to close storage. Init records the target item, builds the speech bubble
 * and spotlight, and locks the back button. It then chains PrepareTutorial, StartTutorial and Hide
 * as coroutines, so each step begins only after the previous one ends. PrepareTutorial saves
 * canvas sorting orders and disables storage controls, and Hide puts those same values back, so
 * the two must be changed together. During the drag step, storage events and a slot click listener
 * decide when a WaitForCompletion ends, and the chain is waiting on it.
 */
using System.Collections;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
 namespace Alsanor.Adv5.Tutorial
 {
     /// <summary>
     /// Controller whose fields carry state between the chained steps: positions computed in one
     /// step are reused by later ones, and values saved in PrepareTutorial or SelectAndStoreItem
     /// are restored in Hide.
     /// </summary>
     public class StorageTutorialController : SceneController<StorageTutorialController, StorageTutorialRoot>
     {
         /// <summary>
         /// Island item the player is made to store; used for selecting, centering the camera and
         /// extending the storage slot filter.
         /// </summary>
         private IsoItemState targetItem;
         /// <summary>
         /// Created fresh in DragAndPlaceTutorialItem and completed only from
         /// TryCompleteDragTutorial, which ends the drag step.
         /// </summary>
         private WaitForCompletion waitForItemPlaced;
         private SpeechBubbleViewController speechBubbleController;
         /// <summary>
         /// Assigned only in InitFunnelSceneGestureController, and only when the funnel gestures
         /// controller is loaded and none was set before.
         /// </summary>
         private FunnelSceneGesturesController gesturesController;
         private SpotlightViewController spotlightController;
         /// <summary>
         /// Center of the target item's view bounds, computed in FocusItemToStore and reused as the
         /// end point of the drag gesture.
         /// </summary>
         private Vector3 itemToStorePos;
         /// <summary>
         /// Tutorial-canvas position near the first storage cell, computed in OpenStorage and
         /// reused for the drag step's speech bubble.
         /// </summary>
         private Vector3 storageFirstCellOffsetPos;
         /// <summary>
         /// Spotlight position of the first storage cell, kept so the drag step can move the
         /// spotlight back there.
         /// </summary>
         private Vector2 storageFirstCellSpotlightPos;
         /// <summary>
         /// Original sorting orders of the context menu and HUD canvases, saved in PrepareTutorial
         /// and written back in Hide.
         /// </summary>
         private int contextMenuSortingOrder;
         private int hudSortingOrder;
         /// <summary>
         /// Canvas group of the last storage slot, set non-interactive in SelectAndStoreItem and
         /// read again in Hide.
         /// </summary>
         private CanvasGroup targetItemSlotCanvasGroup;
 
         /// <summary>
         /// Injected dependencies expose public setters for the injector but private getters, so
         /// only this class reads them.
         /// </summary>
         [Inject] public IslandIsometryController IslandIsometryController { private get; set; }
 
         [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
 
         [Inject] public IslandMovementController IslandMovementController { private get; set; }
 
         [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
 
         [Inject] public IslandContextMenuController IslandContextMenuController { private get; set; }
 
         [Inject] public StorageController StorageController { private get; set; }
 
         [Inject] public StorageStateService StorageStateService { private get; set; }
 
         [Inject] public IBackButtonService BackButtonService { private get; set; }
 
         [Inject] public IGameStateService GameStateService { private get; set; }
 
         [Inject] public TutorialStateService TutorialStateService { private get; set; }
 
         [Inject] public HudController HudController { private get; set; }
 
         public IEnumerator Init(IsoItemState isoItem)
         {
             targetItem = isoItem;
 
             speechBubbleController = InjectionFactory.Create<SpeechBubbleViewController>();
             speechBubbleController.Init(SceneRoot.SpeechBubbleView, SpeechBubbleViewController.Advisor.MrTalbot);
             spotlightController = InjectionFactory.Create<SpotlightViewController>(SceneRoot.SpotlightView);
 
             // The back button is disabled and locked before any step runs; Hide unlocks and
             // re-enables it as its last settings change.
             BackButtonService.Disable();
             BackButtonService.IsLocked = true;
             
             // The lambdas defer creating each phase's coroutine until the chain reaches it, so
             // PrepareTutorial runs after base initialization and Hide after the whole tutorial.
             return base.Init()
                 .ContinueWith(() => PrepareTutorial())
                 .ContinueWith(() => StartTutorial())
                 .ContinueWith(() => Hide());
         }
 
         private IEnumerator PrepareTutorial()
         {
             // The original order is read before being overwritten; the context menu is raised to
             // the tutorial canvas's order so its buttons can be used during the steps.
             contextMenuSortingOrder = IslandContextMenuController.SceneRoot.Canvas.sortingOrder;
             IslandContextMenuController.SceneRoot.Canvas.sortingOrder = SceneRoot.Canvas.sortingOrder;
             IslandContextMenuController.SceneRoot.DecorationsView.CloseButton.gameObject.SetActive(false);
 
             hudSortingOrder = HudController.SceneRoot.Canvas.sortingOrder;
             // The HUD is put one order below the tutorial canvas, e.g. tutorial order 10 gives
             // the HUD 9.
             HudController.SceneRoot.Canvas.sortingOrder = SceneRoot.Canvas.sortingOrder - 1;
 
             StorageController.SceneRoot.CloseButton.gameObject.SetActive(false);
             StorageController.SceneRoot.CategoryTabAll.Button.enabled = false;
             StorageController.SceneRoot.CategoryTabDecorations.Button.enabled = false;
             StorageController.SceneRoot.CategoryTabInstants.Button.enabled = false;
             StorageController.SceneRoot.CategoryTabSeasonals.Button.enabled = false;
             // A new filter replaces whatever was set; only the fixed id "485" is added now, and
             // SelectAndStoreItem adds the target item's id later. Hide sets the filter to null.
             StorageController.SlotFilter = new StorageSlotFilter();
             StorageController.SlotFilter.AddIsoItemId("485", true);
 
             // The side UI hide command is not awaited, while the HUD hide coroutine is returned,
             // so preparation ends when the HUD hide finishes.
             InjectionFactory.Create<HideIslandSideUICommand>().Execute();
             return InjectionFactory.Create<HideHudCommand>().Execute();
         }
         
         private IEnumerator StartTutorial()
         {
             // The tutorial root is shown once, then every step runs in order; there is a
             // three-second pause between placing the item and pointing at the close button.
             SceneRoot.gameObject.SetActive(true);
             
             return ShowCargoShip()
                 .ContinueWith(() => OpenStorage())
                 .ContinueWith(() => FocusItemToStore())
                 .ContinueWith(SelectAndStoreItem)
                 .ContinueWith(DragAndPlaceTutorialItem)
                 .ContinueWith(() => AwaitConstants.WaitThreeSeconds)
                 .ContinueWith(() => ShowStorageCloseButton());
         }
 
         private IEnumerator ShowCargoShip()
         {
             // Takes the first player item whose config id is "storage"; its view center plus a
             // fixed offset becomes the point used for camera, spotlight and bubble.
             var cargoShip = IsoItemStateService.PlayerIsoItems.FindWithConfigId("storage").FirstOrDefault();
             var cargoShipViewController = IsoItemViewControllerService.GetViewController(cargoShip);
             var cargoShipWorldPos = cargoShipViewController.GetViewCenterPosition() + (Vector3)StorageConstants.CargoShipCenterOffset; 
             
             // The camera is centered within the storage controller's island viewport rect, then
             // zoomed, before the spotlight appears.
             return Coroutines.Coroutines.Yield(IslandMovementController.CenterAt(cargoShipWorldPos, 1.5f, StorageController.GetIslandViewportRect()))
                 .ContinueWith(() => IslandIsometryController.ZoomAsync(0.25f, 1.5f))
                 .ContinueWith(() =>
                 {
                     AudioService.PlaySFX(AudioId.iso_storage_cargo_ship_horn);
                     // The ship's world point is turned into spotlight coordinates through the
                     // isometric camera.
                     var spotlightPos = spotlightController.WorldToSpotlightPos(IslandIsometryController.SceneRoot.IsoCamera, cargoShipWorldPos);
                     return spotlightController.ShowAsync(spotlightPos, StorageTutorialConstants.SpotlightSizeCargoShip, true);
                 })
                 .ContinueWith(() =>
                 {
                     // The bubble lives on the tutorial canvas, so the world point is converted
                     // into that canvas's space before the offset is added.
                     var worldPos = SceneRoot.Canvas.WorldToCanvasWorldSpace(cargoShipWorldPos, IslandIsometryController.SceneRoot.IsoCamera);
                     speechBubbleController.FadeIn("storage.tutorial1", worldPos + StorageTutorialConstants.CargoShipSpeechBubbleOffset, SpeechBubbleArrowPosition.BottomRight);
                 })
                 .ContinueWith(() => InjectionFactory.Create<AwaitTouchCommand>(StorageTutorialConstants.CargoShipOverlayRect).Execute());
         }
 
         private IEnumerator OpenStorage()
         {
             // The previous bubble is faded out before storage opens so only one bubble text shows
             // at a time.
             speechBubbleController.FadeOut();
             
             return InjectionFactory.Create<OpenStorageCommand>(TrackingValues.UIUsage.Tutorial).Execute()
                 .ContinueWith(() =>
                 {
                     // The first cell's position is read after the open command completes and is
                     // kept for reuse in the drag step.
                     storageFirstCellSpotlightPos = spotlightController.WorldToSpotlightPos(StorageController.SceneRoot.Canvas.worldCamera, StorageController.FirstOrDefaultCellContainer.RectTransform.position);
                     return spotlightController.Move(storageFirstCellSpotlightPos, StorageTutorialConstants.SpotlightSizeStorageSlot); 
                 })
                 .ContinueWith(() =>
                 {
                     // Scrolling is turned off so the first cell stays where the spotlight and
                     // bubble were placed.
                     StorageController.EnableScrolling(false);
                     storageFirstCellOffsetPos = SceneRoot.Canvas.WorldToCanvasWorldSpace(StorageController.FirstOrDefaultCellContainer.RectTransform.position, StorageController.SceneRoot.Canvas.worldCamera) + StorageTutorialConstants.StorageFirstCellOffset;
                     speechBubbleController.FadeIn("storage.tutorial2", storageFirstCellOffsetPos, SpeechBubbleArrowPosition.TopLeft);
                 })
                 .ContinueWith(() => InjectionFactory.Create<AwaitTouchCommand>(SceneRoot.Canvas.transform).Execute());
         }
 
         private IEnumerator FocusItemToStore()
         {
             speechBubbleController.FadeOut();
             
             // Fetched once and used by both later lambdas.
             var viewController = IsoItemViewControllerService.GetViewController(targetItem);
             return Coroutines.Coroutines.Yield(IslandMovementController.CenterAt(targetItem, 1.5f, StorageController.GetIslandViewportRect()))
                 .ContinueWith(() =>
                 {
                     var pos = spotlightController.WorldToSpotlightPos(IslandIsometryController.SceneRoot.IsoCamera, viewController.GetViewCenterPosition());
                     return spotlightController.Move(pos, StorageTutorialConstants.SpotlightSizeItemToStore);
                 })
                 .ContinueWith(() =>
                 {
                     // Adding the position back to the bounds center minus that position gives the
                     // bounds center itself.
                     var offset = viewController.View.Item.bounds.center - viewController.View.transform.position;
                     itemToStorePos = viewController.View.transform.position + offset;
                     gesturesController.ShowTap(itemToStorePos, IslandIsometryController.SceneRoot.IsoCamera);
                     var speechBubbleWorldPos = SceneRoot.Canvas.WorldToCanvasWorldSpace(viewController.View.transform.position, IslandIsometryController.SceneRoot.IsoCamera);
                     speechBubbleController.FadeIn("storage.tutorial3", speechBubbleWorldPos, SpeechBubbleArrowPosition.TopRight);
                 })
                 .ContinueWith(() => InjectionFactory.Create<AwaitTouchCommand>(StorageTutorialConstants.ItemToStoreOverlayRect).Execute());
         }
 
         private IEnumerator SelectAndStoreItem()
         {
             // Selecting the item brings up the context menu; the storage button is then forced
             // active.
             InjectionFactory.Create<SelectionCommand>(targetItem).Execute();
             IslandContextMenuController.SceneRoot.DecorationsView.StorageButton.gameObject.SetActive(true);
 
             // The highlight goes on the store button's first child and is removed once the item
             // is stored.
             var storeButtonBg = IslandContextMenuController.SceneRoot.DecorationsView.StorageButton.transform.GetChild(0).gameObject;
             SpriteEffectFactory.AddButtonHighlight(storeButtonBg);
             speechBubbleController.FadeOut();
             // Hiding the gestures is started separately and not awaited, so the half-second wait
             // runs alongside it.
             Coroutines.Coroutines.Start(gesturesController.HideAll());
 
             return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond)
                 .ContinueWith(() =>
                 {
                     // The touch is awaited on the store button itself, passing its animator.
                     return InjectionFactory.Create<AwaitTouchCommand>(
                         IslandContextMenuController.SceneRoot.DecorationsView.StorageButton.transform,
                         IslandContextMenuController.SceneRoot.DecorationsView.StorageButton.animator
                     ).Execute();
                 })
                 .ContinueWith(() =>
                 {
                     // The target item's id is added to the slot filter next to "485".
                     StorageController.SlotFilter.AddIsoItemId(targetItem.Id);
                     // Marking the tutorial as seen and storing the item both run inside the save
                     // callback; the lines after this call run right away without waiting for it.
                     GameStateService.Save(() =>
                     {
                         TutorialStateService.SetHasSeenStorageTutorial();
                         InjectionFactory.Create<StoreAndAnimateIsoItemCommand>(targetItem).Execute();
                     });
                     // The last cell's canvas group is made non-interactive, and Hide turns it
                     // back on.
                     targetItemSlotCanvasGroup = StorageController.LastOrDefaultCellContainer.GetCellViewController().View.CanvasGroup;
                     targetItemSlotCanvasGroup.interactable = false;
                     SpriteEffectFactory.RemoveButtonHighlight(storeButtonBg);
                 });
         }
 
         private IEnumerator DragAndPlaceTutorialItem()
         {
             // These subscriptions and the click listener are all removed once waitForItemPlaced
             // completes.
             StorageController.DragOnStorageStarted += OnDragOnStorageStarted;
             StorageController.ListDataRefreshed += OnListDataRefreshed;
             var pointerListener = StorageController.FirstOrDefaultCellContainer.GetCellViewController().View.PointerListener;
             pointerListener.onClick.AddListener(OnStorageSlotClick);
             // The last slot's maximum alpha drops to 0.33.
             SetSlotAlpha(StorageController.LastOrDefaultCellContainer, 0.33f);
             waitForItemPlaced = new WaitForCompletion();
 
             return spotlightController.Move(storageFirstCellSpotlightPos, StorageTutorialConstants.SpotlightSizeStorageSlot)
                 .ContinueWith(() =>
                 {
                     var firstCellPos = StorageController.FirstOrDefaultCellContainer.RectTransform.position;
                     var storePos = itemToStorePos;
                     // The drag gesture goes from the first storage cell to the stored item's
                     // former position.
                     gesturesController.ShowDrag(firstCellPos, storePos, null, IslandIsometryController.SceneRoot.IsoCamera);
                     speechBubbleController.FadeIn("storage.tutorial4", storageFirstCellOffsetPos, SpeechBubbleArrowPosition.TopLeft);
                     // Funnel touch blocking is lifted so the player can drag, while the storage
                     // touch controller is switched off for this step.
                     InjectionFactory.Create<UnblockTouchInFunnelCommand>().Execute();
                     StorageController.EnableTouchController(false);
                     SpriteEffectFactory.AddButtonHighlight(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButtonGlowImage.gameObject);
                 })
                 .ContinueWith(() => waitForItemPlaced.Await())
                 .ContinueWith(() =>
                 {
                     // After placement the first slot is dimmed to 0.33 too, and funnel touch
                     // blocking starts again without being awaited.
                     SetSlotAlpha(StorageController.FirstOrDefaultCellContainer, 0.33f);
                     Coroutines.Coroutines.Start(InjectionFactory.Create<BlockTouchInFunnelCommand>().Execute());
                     StorageController.EnableTouchController(true);
                     SpriteEffectFactory.RemoveButtonHighlight(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButtonGlowImage.gameObject);
                     StorageController.DragOnStorageStarted -= OnDragOnStorageStarted;
                     StorageController.ListDataRefreshed -= OnListDataRefreshed;
                     pointerListener.onClick.RemoveListener(OnStorageSlotClick);
                 })
                 .ContinueWith(() => gesturesController.HideAll());
         }
         
         private IEnumerator ShowStorageCloseButton()
         {
             // The spotlight appears on the close button first; the button is shown only after
             // that, together with the last bubble.
             var spotlightPos = spotlightController.WorldToSpotlightPos(StorageController.SceneRoot.Canvas.worldCamera, StorageController.SceneRoot.CloseButton.transform.position);
             return spotlightController.ShowAsync(spotlightPos, StorageTutorialConstants.SpotlightSizeCloseButton, true)
                 .ContinueWith(() =>
                 {
                     StorageController.SceneRoot.CloseButton.gameObject.SetActive(true);
                     var worldPos = SceneRoot.Canvas.WorldToCanvasWorldSpace(StorageController.SceneRoot.CloseButton.transform.position, StorageController.SceneRoot.Canvas.worldCamera) + StorageTutorialConstants.StorageCloseButtonOffset;
                     speechBubbleController.FadeIn("storage.tutorial5", worldPos, SpeechBubbleArrowPosition.TopLeft);
                 })
                 .ContinueWith(() => InjectionFactory.Create<AwaitTouchCommand>(StorageController.SceneRoot.CloseButton.transform, StorageController.SceneRoot.CloseButton.animator).Execute());
         }
 
         /// <summary>
         /// Teardown: storage closes without waiting, and every saved or disabled setting is
         /// restored only after the spotlight finishes hiding. Dispose runs last.
         /// </summary>
         private IEnumerator Hide()
         {
             Coroutines.Coroutines.Start(gesturesController.HideAll());
             speechBubbleController.FadeOut();
             InjectionFactory.Create<CloseStorageCommand>().Execute();
             return spotlightController.HideAsync()
                 .ContinueWith(() =>
                 {
                     InjectionFactory.Create<UnblockTouchInFunnelCommand>().Execute();
                     IslandContextMenuController.SceneRoot.Canvas.sortingOrder = contextMenuSortingOrder;
                     IslandContextMenuController.SceneRoot.DecorationsView.CloseButton.gameObject.SetActive(true);
                     HudController.SceneRoot.Canvas.sortingOrder = hudSortingOrder;
                     StorageController.SceneRoot.CategoryTabAll.Button.enabled = true;
                     StorageController.SceneRoot.CategoryTabDecorations.Button.enabled = true;
                     StorageController.SceneRoot.CategoryTabInstants.Button.enabled = true;
                     StorageController.SceneRoot.CategoryTabSeasonals.Button.enabled = true;
                     targetItemSlotCanvasGroup.interactable = true;
                     StorageController.EnableScrolling(true);
                     StorageController.SlotFilter = null;
                     SceneRoot.gameObject.SetActive(false);
                     BackButtonService.IsLocked = false;
                     BackButtonService.Enable();
                     Dispose();
                 });
         }
 
         public override IEnumerator ChildrenInitialized()
         {
             // The gestures controller is set up before base children initialization continues.
             InitFunnelSceneGestureController();
             return base.ChildrenInitialized();
         }
 
         private void InitFunnelSceneGestureController()
         {
             var funnelController = SceneLoader.GetLoadedController<FunnelSceneGesturesController>();
             // The null check on gesturesController keeps a second call from initializing it
             // again. It is placed one sorting order above the tutorial canvas, e.g. 10 gives 11.
             if (funnelController != null && gesturesController == null)
             {
                 Coroutines.Coroutines.Start(funnelController.Init(SceneRoot.Canvas.sortingOrder + 1));
                 gesturesController = funnelController;
             }
         }
 
         /// <summary>
         /// Nothing happens when the container has no cell view controller.
         /// </summary>
         private void SetSlotAlpha(CellContainer<StorageSlotState, StorageSlotController, StorageSlotView> container, float newAlpha)
         {
             var cellViewController = container.GetCellViewController();
             if (cellViewController != null)
             {
                 cellViewController.SetMaxAlpha(newAlpha);
             }
         }
 
         private void TryCompleteDragTutorial()
         {
             // Counts id "485" in the Inbox bucket; a count of zero or less completes the wait,
             // and any positive count restores the drag guidance for another try.
             var itemAmount = StorageStateService.GetStoredIsoItemAmount("485", StorageStateService.BucketType.Inbox);
             
             if (itemAmount <= 0)
             {
                 waitForItemPlaced.Complete();
             }
             else
             {
                 ResetDragTutorial();
             }
         }
         
         /// <summary>
         /// Hides the gesture, bubble and spotlight while the player drags from storage or clicks
         /// the first slot.
         /// </summary>
         private void HideDragTutorial()
         {
             gesturesController.SceneRoot.gameObject.SetActive(false);
             speechBubbleController.FadeOut();
             spotlightController.Hide();
         }
 
         /// <summary>
         /// Restores the guidance, dims the last slot again and adds the first slot's click
         /// listener again.
         /// </summary>
         private void ResetDragTutorial()
         {
             SetSlotAlpha(StorageController.LastOrDefaultCellContainer, 0.33f);
             gesturesController.SceneRoot.gameObject.SetActive(true);
             speechBubbleController.FadeIn();
             spotlightController.Show();
             var pointerListener = StorageController.FirstOrDefaultCellContainer.GetCellViewController().View.PointerListener;
             pointerListener.onClick.AddListener(OnStorageSlotClick);
         }
 
         private void OnDragOnStorageStarted()
         {
             HideDragTutorial();
         }
 
         private void OnListDataRefreshed()
         {
             TryCompleteDragTutorial();
         }
         
         private void OnStorageSlotClick(PointerEventData eventData)
         {
             HideDragTutorial();
         }
    }
 
    /// <summary>
    /// Holds the speech bubble and spotlight views and lists two sub-scenes; the gestures
    /// controller used by InitFunnelSceneGestureController is looked up by type from the loaded
    /// controllers.
    /// </summary>
    public class StorageTutorialRoot : SceneRoot<StorageTutorialRoot, StorageTutorialController>
    {
        public SpeechBubbleView SpeechBubbleView;
        public SpotlightView SpotlightView;
 
        public override System.Type[] GetSubScenes()
        {
            return new[]{ typeof(FunnelSceneGesturesRoot), typeof(FunnelTouchOverlayRoot) };
        }
    }
 }
