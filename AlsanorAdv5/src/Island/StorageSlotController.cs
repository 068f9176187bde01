/*
 * Drives one cell of the storage list. Update fills the view from the slot state and the item
 * config. If that item is already being placed from the same list, the shown amount leaves out one
 * unit. A press hands the slot to StorageController for dragging. A tap leaves or switches
 * placement mode and takes one unit out for placing. CleanUp runs first in both Update and
 * Dispose, so a reused cell drops the old listeners, animation and alpha before it is bound again.
 * The displayed amount, not the stored one, gates input and drives the badge and item visibility.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class StorageSlotController : CellViewController<StorageSlotState, StorageSlotView>
    {
        #region TWEeN FLOAT CONSTANTS
        private const float PunchScale = .5f;
        private const float PunchDuration = 0.2f;
        #endregion

        [Inject] public IslandIsoItemDownloader IsoItemDownloader { private get; set; }
        [Inject] public IsoItemSpriteRegistry IsoItemSpriteRegistry { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public StorageController StorageController { private get; set; }
        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public StorageInteractionService StorageInteractionService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }

        /// <summary>
        /// True while SetStayActive(true) is in effect or while the add animation sequence is still
        /// playing; &amp;&amp; binds before ||.
        /// </summary>
        public override bool StayActive => shouldStayActive || animationSequence != null && animationSequence.IsPlaying();

        public string IsoItemId { get; private set; }
        public Image IsoItemImage => View.Image;

        private bool shouldStayActive;
        private Future loadingFuture;
        private Sequence animationSequence;
        private IsoItemUIController isoItemUIController;
        private NotificationBadgeViewController notificationBadgeViewController;

        private bool isFromStorageInbox;
        private int amount;
        /// <summary>
        /// The count actually shown, which can be one below amount during placement or the add
        /// animation; taps and presses are ignored while it is below 1.
        /// </summary>
        private int displayedAmount;
        /// <summary>
        /// Target of FadeIn and start of FadeOut; CleanUp resets it to 1.
        /// </summary>
        private float maxAlpha = 1f;

        public override void Init(StorageSlotView view)
        {
            base.Init(view);
            notificationBadgeViewController = InjectionService.Inject(new NotificationBadgeViewController());
            notificationBadgeViewController.Init(View.Counter);
            View.CanvasGroup.alpha = 1f;
        }

        public override void Update(StorageSlotState data, int index)
        {
            CleanUp();
            IsoItemId = data.Id;
            amount = data.Amount;
            // Only the inbox subclass sets this, so the same item id in the inbox list and the
            // regular list is treated as a different slot.
            isFromStorageInbox = this is StorageInboxSlotController;

            OptionalResult<IsoItemConfig> result = IsoItemConfigService.GetConfig(IsoItemId);
            // For an unknown id the cell stays cleared of listeners and keeps any previous texts,
            // so it does not react to input.
            if (result.HasNothing) return;

            IsoItemConfig config = result.Value;

            InitImage(config);

            View.Name.text = LocalisationService.GetIsoItemName(IsoItemId);
            View.FlowersText.text = $"<sprite name=fnt_ic_storage_flower> {config.GetFlowersAddedOnConstruction()}";
            View.TileSizeText.text = $"<sprite name=fnt_ic_grid> {config.Size}x{config.Size}";

            IsoItemState selected = IsoItemInteractionService.GetSelected();
            // Example: amount 3, and the same id from the same list is selected in storage
            // placement mode, so 2 is shown because one unit is already out on the grid.
            bool hasSelectedItemFromStorage = selected != null
                && IsoItemInteractionService.GetMode() == IsoItemInteractionMode.StoragePlacementMode
                && selected.Id == IsoItemId
                && selected.IsFromStorageInbox == isFromStorageInbox;

            DisplayAmount(hasSelectedItemFromStorage ? amount - 1 : amount, false);
            AddListeners();
        }

        public override void Dispose()
        {
            CleanUp();
            base.Dispose();
        }

        public void SetStayActive(bool status)
        {
            shouldStayActive = status;
        }

        /// <summary>
        /// Update calls this before AddListeners, which only appends; without it a reused cell
        /// would fire its handlers more than once.
        /// </summary>
        private void CleanUp()
        {
            animationSequence.SafeKill(true);
            View.CanvasGroup.alpha = 1f;
            maxAlpha = 1f;
            RemoveListeners();
            loadingFuture.SafeDispose();
        }

        public Tween FadeIn(float duration)
        {
            // Starting from 0 and ending at maxAlpha means a slot dimmed with SetMaxAlpha fades in
            // only up to its dimmed value.
            View.CanvasGroup.alpha = 0f;
            return View.CanvasGroup.DOFade(maxAlpha, duration);
        }

        public Tween FadeOut(float duration)
        {
            View.CanvasGroup.alpha = maxAlpha;
            return View.CanvasGroup.DOFade(0f, duration);
        }

        public void ShowAddAnimation(float delay)
        {
            // Shows one less first, then the callback restores the full count. Example: amount 4
            // shows 3, then 4 with animation at delay + 0.1; amount 1 shows 0 (item hidden), then
            // 1 at exactly delay.
            DisplayAmount(amount - 1, false);

            animationSequence = DOTween.Sequence();
            animationSequence.Insert(delay, View.Image.transform.DOPunchScale(Vector3.one * PunchScale, PunchDuration, 10));
            animationSequence.InsertCallback(delay + (displayedAmount <= 0 ? 0f : .1f), () =>
            {
                DisplayAmount(amount, true);
            });
        }

        public void ReduceAmount()
        {
            DisplayAmount(amount - 1, true);
        }

        public void SetMaxAlpha(float alpha)
        {
            maxAlpha = alpha;
            View.CanvasGroup.alpha = maxAlpha;
        }

        #region Init
        private void AddListeners()
        {
            View.PointerListener.onPointerDown.AddListener(OnPointerDown);
            View.PointerListener.onClick.AddListener(OnTap);
        }

        private void RemoveListeners()
        {
            View.PointerListener.onPointerDown.RemoveAllListeners();
            View.PointerListener.onClick.RemoveAllListeners();
        }

        private void InitImage(IsoItemConfig config)
        {
            View.Image.gameObject.SetActive(false);
            View.Preloader.SetActive(false);

            if (isoItemUIController == null)
                isoItemUIController = InjectionService.Inject(new IsoItemUIController(View.IsoItemUiView));
            isoItemUIController.Init(config);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            // A slot showing zero, for example when its only unit is already being placed, cannot
            // be dragged.
            if (displayedAmount < 1) return;
            StorageController.SelectForDragging(this);
        }

        private void OnTap(PointerEventData eventData)
        {
            if (displayedAmount < 1) return;

            // By default placement starts at the grid cell under the centre of the island
            // viewport.
            IntVector selectionPosition =
                Grid.ViewPortCenterToGridPosition(StorageController.GetIslandViewportRect(), IslandIsometryController.SceneRoot.IsoCamera);
            IsoItemInteractionMode interactionMode = IsoItemInteractionService.GetMode();

            switch (interactionMode)
            {
                case IsoItemInteractionMode.MovementMode:
                    InjectionService.Inject(new ExitMovementModeCommand(true)).Execute();
                    break;
                case IsoItemInteractionMode.StoragePlacementMode:
                    StorageInteractionService.SetItemTakeout(StorageTakeoutType.Tapped);
                    IsoItemState selected = IsoItemInteractionService.GetSelected();
                    // Tapping the slot of the item already being placed confirms it only if its
                    // temp position fits on the grid; either way the method ends here.
                    bool hasSelected = selected.IsFromStorageInbox == isFromStorageInbox && selected.Id == IsoItemId;

                    if (hasSelected)
                    {
                        if (GridMap.CanPlace(selected.TempPosition, selected.Config.Size, null))
                        {
                            InjectionService.Inject(new ExitStoragePlacementModeCommand(true, true)).Execute();
                        }
                        return;
                    }

                    // Another item was being placed, so the new one takes over its temp position
                    // and the old placement is exited first.
                    selectionPosition = selected.TempPosition;
                    InjectionService.Inject(new ExitStoragePlacementModeCommand(false, false, true)).Execute();
                    break;
                default:
                    InjectionService.Inject(new DeselectionCommand()).Execute();
                    break;
            }

            // One unit is taken off the shown count before placement mode starts for this item at
            // selectionPosition.
            ReduceAmount();
            InjectionService.Inject(new EnterStoragePlacementModeCommand(IsoItemId, isFromStorageInbox, selectionPosition)).Execute();
        }

        #endregion

        protected virtual void DisplayAmount(int displayedAmount, bool animate)
        {
            this.displayedAmount = displayedAmount;
            // The badge shows a number only above 1; for 1 or less it gets 0. The item UI is
            // hidden at 0 or below.
            notificationBadgeViewController?.Display(displayedAmount > 1 ? displayedAmount : 0, animate);
            View.IsoItemUiView.gameObject.SetActive(displayedAmount > 0);
        }
    }
}
