/*
 * Runs the storage tutorial as one chained coroutine. It blocks touch and locks the back button,
 * then loads the spotlight, speech bubble and gesture scenes additively. It restacks canvases and
 * disables storage controls, then walks the player through tapping the cargo ship, opening
 * storage, selecting and storing an island item, and dragging the tutorial item out onto the
 * island. Each step returns an IEnumerator joined with ContinueWith, so later steps read fields
 * filled by earlier ones, such as the loaded controllers, saved sorting orders and cached
 * positions. The drag step ends through storage events: a drag start or slot click hides the
 * guidance, and a list refresh either completes the wait or shows the guidance again. Hide then
 * restores everything PrepareTutorial and the later steps changed.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.Tutorial {
	using static Alsanor.Coroutines.Coroutines;
	public class StartStorageTutorialCommand : ICommand {
		/// <summary>
		/// The island item the player is guided to store; set once in the constructor.
		/// </summary>
		private readonly IsoItemState targetItem;
		/// <summary>
		/// Created in DragAndPlaceTutorialItem and completed only by TryCompleteDragTutorial; the
		/// drag step does not continue until then.
		/// </summary>
		private WaitForCompletion waitForItemPlaced;
		private SpeechBubbleController speechBubbleController;
		private SceneGesturesController gesturesController;
		private SpotlightController spotlightController;

		/// <summary>
		/// World position of the item's sprite bounds centre, set in FocusItemToStore and reused as
		/// the end point of the drag gesture.
		/// </summary>
		private Vector3 itemToStorePos;
		private Vector3 storageFirstCellOffsetPos;
		/// <summary>
		/// Spotlight position of the first storage cell, computed in OpenStorage and reused when
		/// the drag step moves the spotlight back to that cell.
		/// </summary>
		private Vector2 storageFirstCellSpotlightPos;

		/// <summary>
		/// Original sorting orders saved in PrepareTutorial and written back in Hide.
		/// </summary>
		int contextMenuSortingOrder;
		int hudSortingOrder;
		/// <summary>
		/// Set in SelectAndStoreItem and read again in Hide, which expects it to be assigned by
		/// then.
		/// </summary>
		private CanvasGroup targetItemSlotCanvasGroup;
		
		/// <summary>
		/// These services are read only once Execute runs, so they must be injected before Execute
		/// is called, as the InjectionService.Inject(...).Execute() pattern in this class does for
		/// other commands.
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
		[Inject] public SceneLoader SceneLoader { private get; set; }
		[Inject] public InjectionService InjectionService { private get; set; }
		[Inject] public AudioService AudioService { private get; set; }

		public StartStorageTutorialCommand(IsoItemState isoItem) {
			targetItem = isoItem;
		}

		public void Execute() {
			BackButtonService.Disable(false);
			// The lock stays on for the whole sequence and is released only at the end of Hide.
			BackButtonService.IsLocked = true;
			// The order matters: PrepareTutorial uses the controllers loaded by LoadDependencies,
			// and Hide restores the values PrepareTutorial saved.
			InjectionService.Inject(new BlockTouchCommand()).Execute()
				.ContinueWith(() => LoadDependencies())
				.ContinueWith(() => PrepareTutorial())
				.ContinueWith(() => StartTutorial())
				.ContinueWith(() => Hide())
				.StartAndCatch();
		}
		
		IEnumerator LoadDependencies() {
			// Loads the three scenes one after another, storing each returned controller in its
			// field as soon as it arrives.
			return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive)
				.ContinueWith(controller => spotlightController = controller)
				.ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive))
				.ContinueWith(controller => speechBubbleController = controller)
				.ContinueWith(() => SceneLoader.Load<SceneGesturesController>(typeof(SceneGesturesRoot), LoadSceneMode.Additive))
				.ContinueWith(controller => gesturesController = controller);
		}
		
		IEnumerator PrepareTutorial() {
			speechBubbleController.SetIcon(SpeechBubbleAdvisor.MrTalbot);
			
			// Raises the context menu to the spotlight's order and puts the HUD one below and the
			// gestures one above. With a spotlight order of 10, that gives a context menu of 10, a
			// HUD of 9 and gestures of 11.
			contextMenuSortingOrder = IslandContextMenuController.SceneRoot.Canvas.sortingOrder;
			IslandContextMenuController.SceneRoot.Canvas.sortingOrder = spotlightController.SceneRoot.Canvas.sortingOrder;
			IslandContextMenuController.SceneRoot.DecorationsView.CloseButton.gameObject.SetActive(false);
			
			hudSortingOrder = HudController.SceneRoot.Canvas.sortingOrder;
			HudController.SceneRoot.Canvas.sortingOrder = spotlightController.SceneRoot.Canvas.sortingOrder - 1;
			
			gesturesController.SceneRoot.Canvas.sortingOrder = spotlightController.SceneRoot.Canvas.sortingOrder + 1;
			
			// Closing storage and switching category tabs are turned off so the player can only
			// follow the scripted path; Hide turns them back on.
			StorageController.SceneRoot.CloseButton.gameObject.SetActive(false);
			StorageController.SceneRoot.CategoryTabAll.Button.enabled = false;
			StorageController.SceneRoot.CategoryTabDecorations.Button.enabled = false;
			StorageController.SceneRoot.CategoryTabInstants.Button.enabled = false;
			StorageController.SceneRoot.CategoryTabSeasonals.Button.enabled = false;
			
			// A new filter replaces any existing one; the stored item's id is added later in
			// SelectAndStoreItem, and Hide sets the filter to null.
			StorageController.SlotFilter = new StorageSlotFilter();
			StorageController.SlotFilter.AddIsoItemId(StorageTutorialConstants.TutorialItemId, true);
			
			// The island UI hide is started without being awaited; only the HUD hide's enumerator
			// is returned, so the chain waits on that one alone.
			InjectionService.Inject(new HideIslandUICommand()).Execute();
			return InjectionService.Inject(new HideHudCommand()).Execute();
		}
		
		private IEnumerator StartTutorial() {
			// Each step waits for a player tap or action before the next one starts; after the
			// item is placed, a fixed three-second pause precedes the close-button step.
			return ShowCargoShip()
				.ContinueWith(() => OpenStorage())
				.ContinueWith(() => FocusItemToStore())
				.ContinueWith(() => SelectAndStoreItem())
				.ContinueWith(() => DragAndPlaceTutorialItem())
				.ContinueWith(() => AwaitConstants.WaitThreeSeconds)
				.ContinueWith(() => ShowStorageCloseButton());
		}

		private IEnumerator ShowCargoShip() {
			// Uses the first player item whose config id is "storage" as the cargo ship.
			var cargoShip = IsoItemStateService.PlayerIsoItems.FindWithConfigId("storage").FirstOrDefault();
			
			var cargoShipView = IsoItemViewControllerService.GetViewController(cargoShip);
			// This single world point drives the camera pan, the spotlight and the speech bubble
			// position.
			var cargoShipWorldPos = cargoShipView.GetViewCenterPosition() + (Vector3)StorageConstants.CargoShipCenterOffset;
			// The ship's collider bounds become the area the player must tap to continue.
			var cargoBounds = cargoShipView.View.GetComponentInChildren<PolygonCollider2D>().bounds;
			
			// Centres within the viewport rect reported by StorageController, then zooms, then
			// plays the horn and shows the spotlight.
			return ((IEnumerator)Yield(IslandMovementController.CenterAt(cargoShipWorldPos, StorageTutorialConstants.PanSpeed, StorageController.GetIslandViewportRect())))
				.ContinueWith(() => IslandIsometryController.ZoomAsync(StorageTutorialConstants.ZoomNormalized, StorageTutorialConstants.PanSpeed))
				.ContinueWith(() => {
					AudioService.PlaySFX(AudioId.iso_storage_cargo_ship_horn);
					var spotlightPos = spotlightController.WorldToSpotlightPos(cargoShipWorldPos, IslandIsometryController.SceneRoot.IsoCamera);
					return spotlightController.ShowAsync(spotlightPos, StorageTutorialConstants.SpotlightSizeCargoShip);
				})
				.ContinueWith(() => {
					var speechBubbleUiPosition = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(cargoShipWorldPos, IslandIsometryController.SceneRoot.IsoCamera);
					speechBubbleController.FadeIn("storage.tutorial1", speechBubbleUiPosition + StorageTutorialConstants.CargoShipSpeechBubbleOffset, SpeechBubbleArrowPosition.BottomRight);
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(cargoBounds, IslandIsometryController.SceneRoot.IsoCamera)).Execute());
		}

		private IEnumerator OpenStorage() {
			speechBubbleController.FadeOut();
			return InjectionService.Inject(new OpenStorageCommand("tutorial")).Execute()
				.ContinueWith(() => {
					// Measured after the storage opens, so the first cell already has its
					// on-screen position.
					storageFirstCellSpotlightPos = spotlightController.WorldToSpotlightPos(StorageController.FirstOrDefaultCellContainer.RectTransform.position, StorageController.SceneRoot.Canvas.worldCamera);
					return spotlightController.Move(storageFirstCellSpotlightPos, StorageTutorialConstants.SpotlightSizeStorageSlot);
				})
				.ContinueWith(() => {
					// Scrolling is turned off so the first cell stays where the cached spotlight
					// and bubble positions expect it.
					StorageController.EnableScrolling(false);
					storageFirstCellOffsetPos = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(StorageController.FirstOrDefaultCellContainer.RectTransform.position, StorageController.SceneRoot.Canvas.worldCamera) + StorageTutorialConstants.StorageFirstCellOffset;
					speechBubbleController.FadeIn("storage.tutorial2", storageFirstCellOffsetPos, SpeechBubbleArrowPosition.TopLeft);
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute());
		}

		private IEnumerator FocusItemToStore() {
			speechBubbleController.FadeOut();
			// The view controller is fetched once and captured by the lambdas below.
			var viewController = IsoItemViewControllerService.GetViewController(targetItem);
			return ((IEnumerator)Yield(IslandMovementController.CenterAt(targetItem, StorageTutorialConstants.PanSpeed, StorageController.GetIslandViewportRect())))
				.ContinueWith(() => {
					var spotlightPos = spotlightController.WorldToSpotlightPos(viewController.GetViewCenterPosition(), IslandIsometryController.SceneRoot.IsoCamera);
					return spotlightController.Move(spotlightPos, StorageTutorialConstants.SpotlightSizeItemToStore);
				})
				.ContinueWith(() => {
					// Adding this offset back to the transform position gives the bounds centre.
					// For a transform at (2,1,0) and a bounds centre at (2,1.5,0), the offset is
					// (0,0.5,0) and itemToStorePos is (2,1.5,0).
					var offset = viewController.View.Item.bounds.center - viewController.View.transform.position;
					itemToStorePos = viewController.View.transform.position + offset;
					
					gesturesController.ShowTap(itemToStorePos, IslandIsometryController.SceneRoot.IsoCamera);
					var speechBubbleUIPosition = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(viewController.View.transform.position, IslandIsometryController.SceneRoot.IsoCamera);
					speechBubbleController.FadeIn("storage.tutorial3", speechBubbleUIPosition, SpeechBubbleArrowPosition.TopRight);
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(viewController.View.Item.bounds, IslandIsometryController.SceneRoot.IsoCamera)).Execute());
		}

		private IEnumerator SelectAndStoreItem() {
			// Selecting the item shows the context menu, and its storage button is forced visible
			// and highlighted through its first child.
			InjectionService.Inject(new SelectionCommand(targetItem)).Execute();
			IslandContextMenuController.SceneRoot.DecorationsView.StorageButton.gameObject.SetActive(true);
			var storeButtonBg = IslandContextMenuController.SceneRoot.DecorationsView.StorageButton.transform.GetChild(0).gameObject;
			SpriteEffectFactory.AddButtonHighlight(storeButtonBg);
			speechBubbleController.FadeOut();
			
			// Gesture hiding runs alongside the rest of the step rather than being awaited.
			Start(gesturesController.HideAll(true));
			
			return ((IEnumerator)Yield(AwaitConstants.WaitHalfSecond))
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(IslandContextMenuController.SceneRoot.DecorationsView.StorageButton)).Execute())
				.ContinueWith(() => {
					// Marking the tutorial as seen and storing the item both run inside the save
					// callback, so they happen only once the save calls back.
					StorageController.SlotFilter.AddIsoItemId(targetItem.Id, false);
					GameStateService.Save(() => {
						TutorialStateService.SetHasSeenStorageTutorial();
						InjectionService.Inject(new StoreAndAnimateIsoItemCommand(targetItem)).Execute();
					});
					// The last cell's view is made non-interactable until Hide re-enables it.
					targetItemSlotCanvasGroup = StorageController.LastOrDefaultCellContainer.GetCellViewController().View.CanvasGroup;
					targetItemSlotCanvasGroup.interactable = false;
					SpriteEffectFactory.RemoveButtonHighlight(storeButtonBg);
				});
		}

		private IEnumerator DragAndPlaceTutorialItem() {
			// Both handlers and the click listener stay attached only for this step and are
			// removed once the item is placed.
			StorageController.DragOnStorageStarted += OnDragOnStorageStarted;
			StorageController.ListDataRefreshed += OnListDataRefreshed;

			var pointerListener = StorageController.FirstOrDefaultCellContainer.GetCellViewController().View.PointerListener;
			pointerListener.onClick.AddListener(OnStorageSlotClick);
			
			// Dims the last cell to SemiTransparentSlot (0.33) so attention falls on the first
			// cell.
			SetSlotAlpha(StorageController.LastOrDefaultCellContainer, StorageTutorialConstants.SemiTransparentSlot);
			waitForItemPlaced = new WaitForCompletion();
			
			return spotlightController.Move(storageFirstCellSpotlightPos, StorageTutorialConstants.SpotlightSizeStorageSlot)
				.ContinueWith(() => {
					var firstCellWorldPos = StorageController.FirstOrDefaultCellContainer.RectTransform.position;
					var targetRectWorldPos = itemToStorePos;
					// The drag hint runs from the first storage cell to where the stored item
					// stood on the island.
					gesturesController.ShowDrag(firstCellWorldPos, targetRectWorldPos, isoCamera: IslandIsometryController.SceneRoot.IsoCamera);
					
					speechBubbleController.FadeIn("storage.tutorial4", storageFirstCellOffsetPos, SpeechBubbleArrowPosition.TopLeft);
					
					// Touch is unblocked so the player can drag, while the storage touch
					// controller is turned off for this step and turned back on after placement.
					InjectionService.Inject(new UnblockTouchCommand()).Execute();
					
					StorageController.EnableTouchController(false);
					SpriteEffectFactory.AddButtonHighlight(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButtonGlowImage.gameObject);
				}).ContinueWith(() => waitForItemPlaced.Await())
				.ContinueWith(() => {
					// After placement the first cell is dimmed and touch blocking starts again
					// without being awaited, before the handlers are detached so later storage
					// activity cannot reach the completed wait.
					SetSlotAlpha(StorageController.FirstOrDefaultCellContainer, StorageTutorialConstants.SemiTransparentSlot);
					
					Start(InjectionService.Inject(new BlockTouchCommand()).Execute());
					StorageController.EnableTouchController(true);
					SpriteEffectFactory.RemoveButtonHighlight(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButtonGlowImage.gameObject);
					StorageController.DragOnStorageStarted -= OnDragOnStorageStarted;
					StorageController.ListDataRefreshed -= OnListDataRefreshed;
					pointerListener.onClick.RemoveListener(OnStorageSlotClick);
				}).ContinueWith(() => gesturesController.HideAll(true));
		}

		private IEnumerator ShowStorageCloseButton() {
			// The close button is still inactive here; it is activated only once the spotlight has
			// appeared.
			var closeButtonSpotlightPos = spotlightController.WorldToSpotlightPos(StorageController.SceneRoot.CloseButton.transform.position, StorageController.SceneRoot.Canvas.worldCamera);
			
			return spotlightController.ShowAsync(closeButtonSpotlightPos, StorageTutorialConstants.SpotlightSizeCloseButton)
				.ContinueWith(() => {
					StorageController.SceneRoot.CloseButton.gameObject.SetActive(true);
					
					var speechBubbleUiPosition = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(StorageController.SceneRoot.CloseButton.transform.position, StorageController.SceneRoot.Canvas.worldCamera) + StorageTutorialConstants.StorageCloseButtonOffset;
					speechBubbleController.FadeIn("storage.tutorial5", speechBubbleUiPosition, SpeechBubbleArrowPosition.TopLeft);
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(StorageController.SceneRoot.CloseButton)).Execute());
		}
		
		private IEnumerator Hide() {
			// Gestures, bubble and storage are dismissed at once; the rest of the restore waits
			// until the spotlight has hidden.
			Start(gesturesController.HideAll(true));
			speechBubbleController.FadeOut();
			InjectionService.Inject(new CloseStorageCommand()).Execute();

			return spotlightController.HideAsync()
				.ContinueWith(() => {
					// Touch is unblocked and saved sorting orders, tabs, slot interactivity,
					// scrolling and the filter are restored, and the back button is unlocked last.
					InjectionService.Inject(new UnblockTouchCommand()).Execute();
					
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
					
					BackButtonService.IsLocked = false;
					BackButtonService.Enable(false);
				});
		}

		/// <summary>
		/// A container with no view controller is left unchanged.
		/// </summary>
		void SetSlotAlpha(CellContainer<StorageSlotState, StorageSlotController, StorageSlotView> container, float newAlpha) {
			StorageSlotController controller = container.GetCellViewController();
			if(controller != null){
				controller.SetMaxAlpha(newAlpha);
			}
		}

		/// <summary>
		/// Completes when the inbox amount of the tutorial item is zero or less; otherwise the
		/// guidance is restored. For example, a refresh that still reports 1 in the inbox resets
		/// the hint, while 0 completes the wait and lets the drag step go on.
		/// </summary>
		void TryCompleteDragTutorial() {
			if (StorageStateService.GetStoredIsoItemAmount(StorageTutorialConstants.TutorialItemId, StorageStateService.BucketType.Inbox) <= 0) {
				waitForItemPlaced.Complete();
			} else {
				ResetDragTutorial();
			}
		}

		void HideDragTutorial() {
			// Deactivates the whole gesture scene root instead of calling HideAll, so
			// ResetDragTutorial can bring it back by reactivating it.
			gesturesController.SceneRoot.gameObject.SetActive(false);
			speechBubbleController.FadeOut();
			spotlightController.Hide(false);
		}
		
		private void ResetDragTutorial() {
			// Re-applies the dim on the last cell, reactivates the gestures and spotlight, and
			// re-attaches the click listener to the first cell.
			SetSlotAlpha(StorageController.LastOrDefaultCellContainer, StorageTutorialConstants.SemiTransparentSlot);
			
			gesturesController.SceneRoot.gameObject.SetActive(true);
			speechBubbleController.FadeIn((string)null);
			spotlightController.Show(false);
			
			var pointerListener = StorageController.FirstOrDefaultCellContainer.GetCellViewController().View.PointerListener;
			pointerListener.onClick.AddListener(OnStorageSlotClick);
		}
		
		/// <summary>
		/// Starting a drag from storage hides the guidance so it does not cover the item being
		/// dragged.
		/// </summary>
		private void OnDragOnStorageStarted() {
			HideDragTutorial();
		}
		
		/// <summary>
		/// Each refresh of the storage list is the point at which placement is checked.
		/// </summary>
		private void OnListDataRefreshed() {
			TryCompleteDragTutorial();
		}

		/// <summary>
		/// Tapping the first cell also hides the guidance, the same as starting a drag.
		/// </summary>
		private void OnStorageSlotClick(UnityEngine.EventSystems.PointerEventData pointerEventData) {
			HideDragTutorial();
		}
	}
}
