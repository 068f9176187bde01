/*
 * Runs the island storage panel. It slides the panel in and out with DOTween sequences, fills its
 * slot list by shop category, fades between categories and links drags that move between list
 * slots and the isometric world. Display starts an interaction session and rebuilds the tabs and
 * the list, but listeners and the back button only become active once the slide-in completes.
 * Close undoes the HUD and touch-mode changes, removes listeners and slides the panel out.
 * Category requests are written to nextCategory and nextIsoItemToFocus and handled by a single
 * coroutine, so the latest request wins. Scroll positions are remembered per category.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using System.Collections;
using UnityEngine.EventSystems;
using System.Linq;
using System;
using PathologicalGames;
using System.Diagnostics;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using Debug = UnityEngine.Debug;
using IDisposable = System.IDisposable;
using Object = UnityEngine.Object;

namespace Alsanor.Adv5.Island
	{
		using Coroutines = Alsanor.Coroutines.Coroutines;
		public class StorageController : SceneController<StorageController, StorageRoot>, IBackButtonHandler
		{
			/// <summary>
			/// When set, this replaces the category test in GetCategoryItems, so every tab shows
			/// the same filtered items. It is also passed to the visible-slot count and index
			/// lookups in ShowFlyInAnimation.
			/// </summary>
			public StorageSlotFilter SlotFilter;

			[Inject] public StorageStateService StorageStateService { private get; set; }
			[Inject] public HudController HudController { private get; set; }
			[Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }
			[Inject] public IslandContextMenuController IslandContextMenuController { private get; set; }
			[Inject] public StorageInteractionService StorageInteractionService { private get; set; }
			[Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
			[Inject] public IslandZoomController IslandZoomController { private get; set; }
			[Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
			[Inject] public FeatureTriggerController FeatureTriggerController { private get; set; }

			/// <summary>
			/// Normalized vertical ScrollRect position per category, where 1 is the top. Only these
			/// four keys exist, so a lookup for any other category throws.
			/// </summary>
			private readonly Dictionary<ShopCategory, float> categoryScrollPositions = new Dictionary<ShopCategory, float>()
			{
				{ ShopCategory.All, 1f },
				{ ShopCategory.Instant, 1f },
				{ ShopCategory.Decoration, 1f },
				{ ShopCategory.Seasonal, 1f },
			};

			/// <summary>
			/// UpdateTitle indexes this map directly, so a category missing from it throws when its
			/// title is shown.
			/// </summary>
			private readonly Dictionary<ShopCategory, string> titleLocaKeys = new Dictionary<ShopCategory, string>()
			{
				{ ShopCategory.All, "storage.category.all_items" },
				{ ShopCategory.Instant, "storage.category.instant" },
				{ ShopCategory.Decoration, "storage.category.decoration" },
				{ ShopCategory.Seasonal, "storage.category.seasonal" },
			};

			public CellContainer<StorageSlotState, StorageSlotController, StorageSlotView> FirstOrDefaultCellContainer => listController.FirstOrDefaultCellContainer;
			public CellContainer<StorageSlotState, StorageSlotController, StorageSlotView> LastOrDefaultCellContainer => listController.LastOrDefaultCellContainer;

			/// <summary>
			/// Each sequence clears its own field in OnComplete, so this is true only while a
			/// slide-in or slide-out is running.
			/// </summary>
			public bool IsAnimating => displaySequence != null || hideSequence != null;

			public event Action ListDataRefreshed;
			public event Action DragOnStorageStarted;

			/// <summary>
			/// currentCategory is what the list shows. nextCategory is the pending request and is
			/// set to None once UpdateCategoryData consumes it.
			/// </summary>
			private ShopCategory currentCategory = ShopCategory.All;
			private ShopCategory nextCategory = ShopCategory.All;

			private Sequence displaySequence;
			private Sequence hideSequence;

			private StorageListController listController;
			private StorageMessagePanelController messagePanelController;
			private StorageFlyInAnimationController flyInAnimationController;
			private StorageMovementController storageMovementController;
			private StorageTouchController storageTouchController;
			private Rect islandViewPortRect;
			private bool isBackButtonActive;

			/// <summary>
			/// Non-null while the SwitchCategory coroutine runs. New requests then only overwrite
			/// nextCategory and nextIsoItemToFocus.
			/// </summary>
			private Future switchCategoryFuture;
			private Sequence switchCategoryAnimationSequence;
			private TabsController<ShopCategory> categoryTabsController;

			/// <summary>
			/// Item to scroll to and play the add animation for after the next category data swap.
			/// It is cleared once consumed.
			/// </summary>
			private global::Alsanor.Adv5.Services.IsoItemState nextIsoItemToFocus;

			/// <summary>
			/// The panel is parked at OutPosition before anything else runs. The base Init
			/// continues only after InitIslandViewportRect has waited out its frame.
			/// </summary>
			public override IEnumerator Init()
			{
				SceneRoot.StoragePanel.SetAnchorX(SceneRoot.OutPosition);

				InitTouchController();
				InitMessagePanelController();
				InitFlyInAnimationController();

				return this.InitIslandViewportRect().ContinueWith(() => base.Init());
			}

			/// <summary>
			/// Routes world touches: clicks go to the touch controller, drags to the movement
			/// controller, and scroll or pinch to the zoom controller. The delegates bind the
			/// movement controller that exists at call time, so InitMovementController must have
			/// run first.
			/// </summary>
			public void InitIsometryInteraction(TouchInteractionReceiver touchInteractionReceiver)
			{
				touchInteractionReceiver.OnPointerClickAction.AddListener(this.storageTouchController.OnPointerClick);

				touchInteractionReceiver.OnBeginDragAction.AddListener(this.storageMovementController.BeginDragInWorldSpace);
				touchInteractionReceiver.OnDragAction.AddListener(this.storageMovementController.Drag);
				touchInteractionReceiver.OnEndDragAction.AddListener(this.storageMovementController.EndDrag);

				touchInteractionReceiver.OnScrollAction.AddListener(IslandZoomController.OnScroll);
				touchInteractionReceiver.OnEndScrollAction.AddListener(IslandZoomController.OnEndScroll);
				touchInteractionReceiver.OnPinchAction.AddListener(IslandZoomController.OnPinch);
				touchInteractionReceiver.OnEndPinchAction.AddListener(IslandZoomController.OnEndPinch);
			}

			/// <summary>
			/// Replaces any previous movement controller with a new one driving a doober spawned
			/// from the pool. DropIsoItemInStorage is its callback for a drop on the panel.
			/// </summary>
			public void InitMovementController()
			{
				this.storageMovementController.SafeDispose();

				this.storageMovementController = InjectionService.Inject(new StorageMovementController());
				this.storageMovementController.Init(
					this.SceneRoot.Pool.Spawn(this.SceneRoot.IsoItemDooberPrefab), 
					this.SceneRoot.StoragePanel,
					this.SceneRoot.Canvas,
					this.DropIsoItemInStorage);
			}

			public IEnumerator Display()
			{
				// Returns an empty coroutine when a slide-in is already running, or when the panel
				// is visible and not hiding. Calling during a slide-out therefore goes on to
				// replay the whole open sequence.
				if (displaySequence != null || (hideSequence == null && SceneRoot.gameObject.activeSelf))
				{
					return Coroutines.Empty();
				}

				AudioService.PlaySFX(AudioId.iso_ui_popup_open);
				StorageStateService.SeeNewItems(
					() => { AudioService.PlaySFX(AudioId.iso_storage_cargo_ship_horn); });
				StorageInteractionService.StartInteractionSession();
				HudController.Display(HudGroupType.Storage);
				IslandTooltipsController.Hide();
				InjectionService.Inject(new HideIslandUICommand(typeof(StorageController))).Execute();
				IslandContextMenuController.Display();

				messagePanelController.Reset();
				SceneRoot.gameObject.SetActive(true);

				// Tabs reset to All and every stored scroll position resets to the top before the
				// list is built, so each opening starts on All at the top.
				InitCategories();
				InitStorageListController();
				ShowDefaultMessage();

				InjectionService.Inject(new ToggleIsometryTouchInteractionCommand(IslandIsometryController.TouchInteraction.Storage)).Execute();

				// Listeners are attached in the slide-in's OnComplete, not here, so no drags or
				// back presses are handled while the panel is still moving.
				return DisplaySequence();
			}

			public void Close()
			{
				// Everything in Close runs only while StorageInteractionService reports storage as
				// active.
				if (StorageInteractionService.IsStorageActive())
				{
					AudioService.PlaySFX(AudioId.iso_ui_popup_close);
					StorageInteractionService.FinishInteractionSession();
					InjectionService.Inject(new UpdateMaxFlowersCommand()).Execute();

					FeatureTriggerController.Trigger(TriggerOrigin.IsoItemPlacementFinished);
					HudController.Display(HudGroupType.Island);
					IslandTooltipsController.Display();
					InjectionService.Inject(new ShowIslandUICommand(typeof(StorageController))).Execute();
					IslandContextMenuController.Display();

					// The list is disabled and listeners removed before the slide-out starts, so
					// no new drag can begin on a panel that is hiding.
					listController.Disable();

					RemoveListeners();
					InjectionService.Inject(new ToggleIsometryTouchInteractionCommand(IslandIsometryController.TouchInteraction.Default)).Execute();
					HideSequence();

					InjectionService.Inject(new TrackCloseStorageCommand()).Execute();
				}
			}

			public void OnBackButton()
			{
				// isBackButtonActive is set by AddListeners and cleared by RemoveListeners, so
				// presses are ignored during slide-in and after closing.
				if (!isBackButtonActive)
					return;

				var forwardEvent =
					InjectionService.Inject(new TryForwardBackButtonEventCommand(typeof(IslandContextMenuController)))
						.Execute();

				// The drag is cancelled before checking whether the context menu took the event,
				// so a back press never leaves a drag running.
				this.storageMovementController.CancelDrag();

				if (forwardEvent)
				{
					return;
				}

				// With no interaction mode the panel closes. Otherwise only the current mode is
				// left, so repeated presses first leave placement or movement mode and then close.
				switch (IsoItemInteractionService.GetMode())
				{
					case IsoItemInteractionMode.None:
						Close();
						break;
					case IsoItemInteractionMode.StoragePlacementMode:
						InjectionService.Inject(new ExitStoragePlacementModeCommand(false, false)).Execute();
						break;
					case IsoItemInteractionMode.MovementMode:
						InjectionService.Inject(new ExitMovementModeCommand(false)).Execute();
						break;
					default:
						InjectionService.Inject(new DeselectionCommand()).Execute();
						break;
				}
			}

			/// <summary>
			/// OnBeginDragOnStorage later reads this choice back as listController.Selection.
			/// </summary>
			public void SelectForDragging(StorageSlotController slot)
			{
				this.listController.Select(slot);
			}

			/// <summary>
			/// Kills the message panel and any category-switch animation or coroutine before the
			/// base cleanup.
			/// </summary>
			public override void Dispose()
			{
				if (this.messagePanelController != null)
				{
					this.messagePanelController.Kill();
				}

				this.DisposeCategorySwitching();

				base.Dispose();
			}

			/// <summary>
			/// The slot matching the id and inbox flag is refreshed. The default message is then
			/// re-evaluated because the list may have become empty or non-empty.
			/// </summary>
			public void RefreshSlotData(IsoItemState isoItem)
			{
				listController.RefreshSlotData(isoItem.Id, isoItem.IsFromStorageInbox);
				ShowDefaultMessage();
				this.ListDataRefreshed.SafeInvoke();
			}

			/// <summary>
			/// Normalized viewport bounds computed once in InitIslandViewportRect.
			/// </summary>
			public Rect GetIslandViewportRect()
			{
				return this.islandViewPortRect;
			}

			public void ShowFlyInAnimation(IsoItemState isoItem, Vector3 worldSpawnPosition)
			{
				this.StoreCategoryScrollPosition();

				// nextCategory is None when no switch is pending. The switch path is taken when
				// the list shows another tab and no switch to All is already queued. Example:
				// current Decoration, next None gives a switch; current All gives an in-place
				// update.
				var switchToAllCategory = this.currentCategory != ShopCategory.All &&
				                          this.nextCategory != ShopCategory.All;
				if (!switchToAllCategory)
				{
					this.listController.UpdateData(this.GetCategoryItems(this.currentCategory));
				}
				
				// The same optional filter is used for the count and index, so they match the
				// filtered list when SlotFilter is set.
				Func<string, bool, bool> filter = null;
				if (this.SlotFilter != null)
				{
					filter = this.SlotFilter.IsValid;
				}

				var slotCount = this.StorageStateService.GetVisibleStorageSlotsCount(filter);
				var slotIndex = this.StorageStateService.FindVisibleStorageSlotsIndex(isoItem.Id, isoItem.IsFromStorageInbox, filter);
				
				if (switchToAllCategory)
				{
					// A queued switch with a 0.2 s duration. UpdateCategoryData then scrolls to
					// the item and plays its add animation after 0.6 × 0.2 = 0.12 s.
					SwitchCategory(ShopCategory.All, isoItem, 0.2f);
					this.categoryTabsController.SelectCategory(ShopCategory.All);
				}
				else
				{
					// The scroll is instant while the panel is sliding, otherwise 0.2 s. The add
					// animation waits 0.3 s.
					listController.ScrollToSlot(slotIndex, !IsAnimating ? 0.2f : 0f);
					listController.ShowAddAnimation(slotIndex, 0.3f);
					ShowDefaultMessage();
				}
				
				// The fly-in target always uses the scroll position stored for All, which is the
				// category being shown once any switch finishes.
				var focusNormalizedPosition = this.categoryScrollPositions[ShopCategory.All];
				Vector2 animationTargetPosition = this.listController.GetTargetFocusPoint(slotCount, slotIndex, focusNormalizedPosition);
				flyInAnimationController.AnimateTo(isoItem, worldSpawnPosition, animationTargetPosition, 0.3f);

				this.ListDataRefreshed.SafeInvoke();
			}

			public void EnableTouchController(bool value)
			{
				this.storageTouchController.Enabled = value;
			}

			public void EnableScrolling(bool value)
			{
				this.listController.IsScrollingEnabled = value;
			}

			protected override void RemoveListeners()
			{
				// The null checks allow this to run before the list or movement controller exist.
				this.isBackButtonActive = false;

				if (this.listController != null)
				{
					this.listController.OnBeginDrag.RemoveAllListeners();
					this.listController.OnDrag.RemoveAllListeners();
					this.listController.OnEndDrag.RemoveAllListeners();
				}

				if (this.storageMovementController != null)
				{
					this.storageMovementController.PointerOnStorageChanged -= OnPointerOnStorageChanged;
				}

				base.RemoveListeners();
			}

			/// <summary>
			/// Runs on each completed slide-in, pairing with RemoveListeners in Close.
			/// </summary>
			private void AddListeners()
			{
				this.isBackButtonActive = true;

				this.listController.OnBeginDrag.AddListener(OnBeginDragOnStorage);
				// A drag that starts on a list slot is continued by the movement controller, so
				// one gesture can move from the list into the world.
				this.listController.OnDrag.AddListener(this.storageMovementController.Drag);
				this.listController.OnEndDrag.AddListener(this.storageMovementController.EndDrag);

				this.storageMovementController.PointerOnStorageChanged += OnPointerOnStorageChanged;

				SceneRoot.CloseButton.onClick.AddListener(this.Close);
			}

			/// <summary>
			/// A new TabsController is built on every Display. Tab taps are then routed to the
			/// single-argument SwitchCategory.
			/// </summary>
			private void InitCategories()
			{
				ShowRegularCategoryTabs();
				ShowDefaultCategoryContent();

				categoryTabsController.SetSelectCategoryAction(SwitchCategory);
			}

			private void InitMessagePanelController()
			{
				messagePanelController = InjectionService.Inject(new StorageMessagePanelController());
				messagePanelController.Init(SceneRoot.MessagePanel);
			}

			private void InitFlyInAnimationController()
			{
				this.flyInAnimationController = InjectionService.Inject(new StorageFlyInAnimationController());
				this.flyInAnimationController.Init(this.SceneRoot.Pool, this.SceneRoot.IsoItemDooberPrefab);
			}

			private void InitTouchController()
			{
				storageTouchController = InjectionService.Inject(new StorageTouchController());
				this.storageTouchController.Init();
			}

			private void InitStorageListController()
			{
				// The list controller is created once and reused. Later openings only swap data
				// and restore the stored scroll position, which ShowDefaultCategoryContent has
				// just reset to 1.
				if (this.listController == null)
				{
					this.listController = InjectionService.Inject(new StorageListController());
					this.listController.Init(SceneRoot.StorageListView, GetCategoryItems(currentCategory));
				}
				else
				{
					this.listController
						.UpdateData(GetCategoryItems(currentCategory), this.categoryScrollPositions[currentCategory]);
				}
			}

			private IEnumerator InitIslandViewportRect()
			{
				// The root is activated briefly so the canvas and panel rects have sizes to read.
				// It is deactivated again after the end of the frame.
				this.SceneRoot.gameObject.SetActive(true);
				var canvasRect = this.SceneRoot.Canvas.GetComponent<RectTransform>().rect;
				var panelRect = this.SceneRoot.StoragePanel.rect;
				// Example: a 900-wide panel on an 1800-wide canvas gives minX = 0.5, so the
				// viewport spans x 0.6 to 0.9 and y 0.2 to 0.9.
				var minX = panelRect.width / canvasRect.width;

				this.islandViewPortRect = new Rect()
				{
					xMin = minX + .1f,
					xMax = 0.9f,
					yMin = 0.2f,
					yMax = 0.9f
				};

				yield return new WaitForEndOfFrame();
				this.SceneRoot.gameObject.SetActive(false);
			}

			/// <summary>
			/// Tabs are registered in the order All, Instant, Decoration, Seasonal, each tied to
			/// the matching category.
			/// </summary>
			private void ShowRegularCategoryTabs()
			{
				this.categoryTabsController = InjectionService.Inject(new TabsController<ShopCategory>());
				this.categoryTabsController.Init(SceneRoot.CategoryHighlight, SceneRoot.CategoryTabAnimationData);
				this.categoryTabsController.AddTab(SceneRoot.CategoryTabAll, ShopCategory.All);
				this.categoryTabsController.AddTab(SceneRoot.CategoryTabInstants, ShopCategory.Instant);
				this.categoryTabsController.AddTab(SceneRoot.CategoryTabDecorations, ShopCategory.Decoration);
				this.categoryTabsController.AddTab(SceneRoot.CategoryTabSeasonals, ShopCategory.Seasonal);
			}

			private void ShowDefaultCategoryContent()
			{
				currentCategory = ShopCategory.All;
				// The keys are copied first so the dictionary is never written while its key
				// collection is being enumerated.
				this.categoryScrollPositions.Keys.ToList().ForEach(x => this.categoryScrollPositions[x] = 1f);
				categoryTabsController.SetCategoryImmediate(currentCategory);
				UpdateTitle(currentCategory);
			}

			/// <summary>
			/// A tab tap uses a 0.5 s switch with no item to focus.
			/// </summary>
			private void SwitchCategory(ShopCategory category)
			{
				this.SwitchCategory(category, null, 0.5f);
			}

			/// <summary>
			/// Only records the request and starts the coroutine if none is running. A running
			/// coroutine picks up the newest request, so tapping Decoration and then Seasonal
			/// during a fade-out loads Seasonal directly.
			/// </summary>
			private void SwitchCategory(ShopCategory category, global::Alsanor.Adv5.Services.IsoItemState isoItem, float duration)
			{
				this.nextCategory = category;
				this.nextIsoItemToFocus = isoItem;

				if (this.switchCategoryFuture == null)
				{
					this.switchCategoryFuture = SwitchCategory(duration).StartAndCatch();

				}
			}

			private IEnumerator SwitchCategory(float duration)
			{
				// Loops until the requested category is shown or no request remains. The duration
				// captured at start is reused for later requests. Example: 0.5 gives a 0.2 s
				// fade-out, the data swap, then a 0.3 s fade-in.
				while (this.nextCategory != ShopCategory.None && currentCategory != this.nextCategory)
				{
					this.StoreCategoryScrollPosition();
					
					yield return FadeContentOut(duration * 0.4f);
					UpdateCategoryData(duration * 0.6f);
					yield return FadeContentIn(duration * 0.6f);
				}
				// Clearing the future lets the next SwitchCategory call start a fresh coroutine.
				this.switchCategoryFuture = null;
			}

			private IEnumerator FadeContentOut(float duration)
			{
				// The message panel is hidden while the list fades out, and FadeContentIn restores
				// the default message.
				this.messagePanelController.ShowMessage(StorageMessagePanelController.StorageMessageType.None, duration);
				this.switchCategoryAnimationSequence = this.listController.FadeContentOut(duration)
				                                           .Join(this.FadeTitleOut(duration));
				yield return switchCategoryAnimationSequence.Await();
			}

			private IEnumerator FadeContentIn(float duration)
			{
				ShowDefaultMessage();
				this.switchCategoryAnimationSequence =
					this.listController.FadeContentIn(duration).Join(this.FadeTitleIn(duration));
				yield return switchCategoryAnimationSequence.Await();
			}

			private Tween FadeTitleIn(float duration)
			{
				return SceneRoot.TitleText.DOFade(1f, duration);
			}

			private Tween FadeTitleOut(float duration)
			{
				return SceneRoot.TitleText.DOFade(0f, duration);
			}

			/// <summary>
			/// Saves the list's scroll position under the category being left, so returning to it
			/// restores the same position.
			/// </summary>
			private void StoreCategoryScrollPosition()
			{
				this.categoryScrollPositions[currentCategory] = listController.ScrollRect.verticalNormalizedPosition;
			}
			
			/// <summary>
			/// Loads the pending category at its stored scroll position, jumps to the focus item if
			/// one is set, then commits next to current. It is used by the fading coroutine and
			/// also, without any fade, by DropIsoItemInStorage.
			/// </summary>
			private void UpdateCategoryData(float addAnimationDelay)
			{
				this.listController.UpdateData(this.GetCategoryItems(this.nextCategory), this.categoryScrollPositions[this.nextCategory]);
				
				if (this.nextIsoItemToFocus != null)
				{
					var slotIndex = this.listController.FindSlotIndex(this.nextIsoItemToFocus.Id, this.nextIsoItemToFocus.IsFromStorageInbox);
					this.listController.ScrollToSlot(slotIndex, 0f);
					this.listController.ShowAddAnimation(slotIndex, addAnimationDelay);
				}
				
				this.currentCategory = this.nextCategory;
				this.nextCategory = ShopCategory.None;
				this.nextIsoItemToFocus = null;
				this.UpdateTitle(this.currentCategory);
			}
			
			private void UpdateTitle(ShopCategory category)
			{
				this.SceneRoot.TitleText.text = LocalisationService.GetText(this.titleLocaKeys[category]);
			}

			/// <summary>
			/// With SlotFilter set the category argument is ignored. Items are read together with
			/// inbox entries from StorageStateService.
			/// </summary>
			private List<StorageSlotState> GetCategoryItems(ShopCategory category)
			{
				Func<StorageSlotState, bool> isInCategory;
				
				if (this.SlotFilter != null)
				{
					isInCategory = this.SlotFilter.IsValid;
				}
				else
				{
					isInCategory = slot => IsoItemConfigService.IsInStorageCategory(slot.Id, category);
				}
				
				return this.StorageStateService.GetStoredStatesWithInbox(isInCategory);
			}

			/// <summary>
			/// Stops any category-switch animation and the coroutine, and nulls both fields so a
			/// later switch starts clean.
			/// </summary>
			private void DisposeCategorySwitching()
			{
				this.switchCategoryAnimationSequence.SafeKill(true);
				this.switchCategoryAnimationSequence = null;
				this.switchCategoryFuture.SafeDispose();
				this.switchCategoryFuture = null;
			}

			/// <summary>
			/// Reuses a running slide-in instead of building a second one. OnUpdate reports the
			/// panel's right edge to the context menu each frame. Example: x -950 with width 900
			/// gives -50.
			/// </summary>
			private IEnumerator DisplaySequence()
			{
				hideSequence.SafeKill();

				if (displaySequence == null)
				{
					displaySequence = DOTween.Sequence();
					displaySequence
						.Append(SceneRoot.StoragePanel.DOAnchorPosX(0f, 0.3f).SetEase(Ease.OutSine))
						.OnUpdate(() => { this.IslandContextMenuController.UpdateSize(SceneRoot.StoragePanel.anchoredPosition.x + SceneRoot.StoragePanel.rect.width); })
						.OnComplete(() =>
						{
							AddListeners();
							listController.Enable();
							
							displaySequence = null;
						});
				}

				return displaySequence.Await();
			}

			/// <summary>
			/// Slides the panel to OutPosition over 0.3 s. When done it stops category switching,
			/// resets the context menu size and deactivates the root.
			/// </summary>
			private void HideSequence()
			{
				displaySequence.SafeKill();

				if (hideSequence == null)
				{
					hideSequence = DOTween.Sequence();
					hideSequence
						.Append(SceneRoot.StoragePanel.DOAnchorPosX(SceneRoot.OutPosition, 0.3f))
						.OnUpdate(() => { this.IslandContextMenuController.UpdateSize(SceneRoot.StoragePanel.anchoredPosition.x + SceneRoot.StoragePanel.rect.width); })
						.OnComplete(() =>
						{
							this.DisposeCategorySwitching();
							
							this.IslandContextMenuController.ResetSize();
							SceneRoot.gameObject.SetActive(false);
							
							hideSequence = null;
						});
				}
			}

			/// <summary>
			/// Starts a drag from a list slot. It confirms any pending interaction, enters
			/// placement mode for the slot's item at the zero position, lowers the slot amount, and
			/// hands the gesture to the movement controller. Inbox slots are recognised by their
			/// controller type.
			/// </summary>
			private void OnBeginDragOnStorage(PointerEventData eventData)
			{
				StorageSlotController storageSlotController = listController.Selection;

				var isStorageInboxSlot = storageSlotController is StorageInboxSlotController;
				InjectionService.Inject(new ConfirmIsoItemInteractionCommand(true)).Execute();
				InjectionService.Inject(new EnterStoragePlacementModeCommand(
						storageSlotController.IsoItemId,
						isStorageInboxSlot,
						IntVector.Zero))
					.Execute();

				storageSlotController.ReduceAmount();

				storageMovementController.BeginDragOnSlot(storageSlotController, eventData.pressPosition,
					eventData.position);
				this.DragOnStorageStarted.SafeInvoke();
			}

			/// <summary>
			/// Raised by the movement controller when the drag pointer enters or leaves the panel.
			/// </summary>
			private void OnPointerOnStorageChanged(bool isPointerOnStorage)
			{
				var selected = this.IsoItemInteractionService.GetSelected();
				this.UpdateMessagePanel(selected, isPointerOnStorage);
			}

			private void DropIsoItemInStorage(IsoItemState isoItem)
			{
				// In movement mode a storable item is stored while storage is enabled, otherwise
				// it is made visible again. In storage placement mode, placement is exited. Other
				// modes are ignored.
				switch (IsoItemInteractionService.GetMode())
				{
					case IsoItemInteractionMode.MovementMode:
						if (this.StorageStateService.IsStorageEnabled() &&
							isoItem.IsStorable())
						{
							InjectionService.Inject(new StoreIsoItemCommand(isoItem, "drag_drop")).Execute();

							// The list jumps to All without a fade and focuses the stored item,
							// whose add animation starts after 0.3 s. The tab highlight is moved
							// to match.
							this.StoreCategoryScrollPosition();
							
							this.nextCategory = ShopCategory.All;
							this.categoryTabsController.SelectCategory(ShopCategory.All);
							this.nextIsoItemToFocus = isoItem;
							this.UpdateCategoryData(.3f);
							

						}
						else
						{
							InjectionService.Inject(new SetSelectedIsoItemVisibleCommand()).Execute();
						}

						break;
					case IsoItemInteractionMode.StoragePlacementMode:
						InjectionService.Inject(new ExitStoragePlacementModeCommand(false, false, true)).Execute();
						break;
				}
			}

			/// <summary>
			/// Messages are chosen in priority order: off the panel or nothing selected gives the
			/// default message, then Unlock, Drop, Building and Construction. While the pointer is
			/// over the panel the list fades out so the message is visible, and this replaces any
			/// running switch animation.
			/// </summary>
			private void UpdateMessagePanel(global::Alsanor.Adv5.Services.IsoItemState selected, bool isDragPointerOnStorage)
			{
				StorageMessagePanelController.StorageMessageType messageType;
				if(!isDragPointerOnStorage || selected == null)
				{
					messageType = this.GetDefaultMessageContent();
				}
				else if(!StorageStateService.IsStorageEnabled())
				{
					messageType = StorageMessagePanelController.StorageMessageType.Unlock;
				}
				else if (selected.IsStorable())
				{
					messageType = StorageMessagePanelController.StorageMessageType.Drop;
				}
				else if (selected.Config.ShopCategory == ShopCategory.Building)
				{
					messageType = StorageMessagePanelController.StorageMessageType.Building;
				}
				else
				{
					messageType = StorageMessagePanelController.StorageMessageType.Construction;
				}

				if (isDragPointerOnStorage)
				{
					this.switchCategoryAnimationSequence.SafeKill(true);
					this.switchCategoryAnimationSequence = this.listController.FadeContentOut(0.3f, 0);
				}
				else
				{
					this.switchCategoryAnimationSequence.SafeKill(true);
					this.switchCategoryAnimationSequence = this.listController.FadeContentIn(0.3f, 0);
				}
				
				messagePanelController.ShowMessage(messageType, 0.3f);
			}

			private void ShowDefaultMessage()
			{
				this.messagePanelController.ShowMessage(this.GetDefaultMessageContent(), 0.3f);
			}

			/// <summary>
			/// None while the list has cells. When the list is empty it returns Unlock if storage
			/// is disabled, otherwise Empty.
			/// </summary>
			private StorageMessagePanelController.StorageMessageType GetDefaultMessageContent()
			{
				if (this.listController.CellCount > 0)
				{
					return StorageMessagePanelController.StorageMessageType.None;
				}

				if (!this.StorageStateService.IsStorageEnabled())
				{
					return StorageMessagePanelController.StorageMessageType.Unlock;
				}

				return StorageMessagePanelController.StorageMessageType.Empty;
			}
		}
	}
