/*
 * Drives a scrolling two-column list of storage slots. The base scroll controller manages the
 * cells, and this class adds slot selection, staggered fading, lookup by item id and animated
 * scrolling to a slot. Slot geometry is delegated to a StorageListLayoutController, which has to
 * match the cell count and content offset, so every data update and programmatic scroll refreshes
 * it first. Select turns dragging on; any pointer release turns it off and drops the selection.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StorageListController : ScrollRectController<StorageSlotState, StorageSlotController, StorageSlotView>
    {
        private StorageListLayoutController layoutController;
        private StorageSlotController selectedSlot;

        /// <summary>
        /// Seconds between the start of one cell's fade and the next.
        /// </summary>
        private const float DelayBetweenSlotFading = 0.02f;

        [Inject] public InjectionService InjectionService { private get; set; }
        
        public DraggableScrollRect DraggableScrollRect => (DraggableScrollRect) ScrollRect;

        public ListenerGroup<UnityEngine.EventSystems.PointerEventData> OnBeginDrag =>
            DraggableScrollRect.onBeginDrag;

        public ListenerGroup<UnityEngine.EventSystems.PointerEventData> OnDrag => DraggableScrollRect.onDrag;

        public ListenerGroup<UnityEngine.EventSystems.PointerEventData> OnEndDrag => DraggableScrollRect.onEndDrag;

        public bool IsScrollingEnabled
        {
            get => DraggableScrollRect.IsScrollingEnabled;
            set => DraggableScrollRect.IsScrollingEnabled = value;
        }

        public StorageSlotController Selection => selectedSlot;

        /// <summary>
        /// Order matters: the layout controller reads Content and ViewPort after the base Init, and
        /// it must exist before UpdateData, whose override calls it.
        /// </summary>
        public void Init(StorageListView storageListView, List<StorageSlotState> data)
        {
            // Inbox and normal slots use different controller types but share the same slot view
            // template.
            var slotMapping = new Dictionary<System.Type, StorageSlotView>()
            {
                { typeof(StorageSlotController), storageListView.StorageSlot },
                { typeof(StorageInboxSlotController), storageListView.StorageSlot },
            };

            storageListView.ScrollRect.enabled = false;

            Init(storageListView.ScrollRect, slotMapping);
            
            InitLayoutController();
            UpdateData(data);
            AddListeners();
        }

        public void UpdateData(List<StorageSlotState> data, float scrollPosition)
        {
            UpdateData(data);
            // Normalized 1 is the top of the content and 0 the bottom; HandlePositionChanged is
            // called directly because the position was set from code.
            ScrollRect.verticalNormalizedPosition = scrollPosition;
            HandlePositionChanged();
        }

        public override void UpdateData(List<StorageSlotState> data)
        {
            base.UpdateData(data);
            // The layout is rebuilt only if the cell count changed, then synced to the current
            // content offset.
            layoutController.UpdateLayout(CellCount, Content.localPosition.y);
        }

        public Sequence FadeContentOut(float duration, float delay = DelayBetweenSlotFading)
        {
            var activeCells = GetActiveCells();
            // Each cell's fade is shortened so the stagger fits the requested duration, but never
            // below one delay. Example: duration 0.5, delay 0.02 and 11 cells give 0.5 - 10 * 0.02
            // = 0.3, with starts from 0.02 to 0.22, so the sequence ends at 0.52.
            var calculatedDuration = Mathf.Max(delay, duration - (activeCells.Count() - 1) * delay);
            
            var count = 0;
            var sequence = DOTween.Sequence();
            foreach (var cell in activeCells)
            {
                var controller = ((CellContainer<StorageSlotState, StorageSlotController, StorageSlotView>) cell).GetCellViewController();
                // Offsets start at one delay rather than zero, so even the first cell waits.
                sequence.Insert((count + 1) * delay, controller.FadeOut(calculatedDuration));
                count++;
            }
            return sequence;
        }
        
        public Sequence FadeContentIn(float duration, float delay = DelayBetweenSlotFading)
        {
            var activeCells = GetActiveCells();
            // Same timing rule as FadeContentOut.
            var calculatedDuration = Mathf.Max(delay, duration - (activeCells.Count() - 1) * delay);

            var count = 0;
            var sequence = DOTween.Sequence();
            foreach (var cell in activeCells)
            {
                var controller = ((CellContainer<StorageSlotState, StorageSlotController, StorageSlotView>) cell).GetCellViewController();
                sequence.Insert((count + 1) * delay, controller.FadeIn(calculatedDuration));
                count++;
            }

            return sequence;
        }

        public override void Dispose()
        {
            RemoveListeners();
            base.Dispose();
        }

        /// <summary>
        /// slot must not be null, since SetStayActive is called on it; the selection lasts until
        /// the next pointer release.
        /// </summary>
        public void Select(StorageSlotController slot)
        {
            selectedSlot = slot;
            selectedSlot.SetStayActive(true);
            DraggableScrollRect.EnableDragging(true);
        }

        public void RefreshSlotData(string isoItemId, bool isStorageListInbox)
        {
            // Id alone is not unique, because one item can have both an inbox slot and a normal
            // slot, so both keys are matched.
            var container = cellContainers.FirstOrDefault(container =>
                container.GetCellData().Id == isoItemId && container.GetCellData().IsStorageListInbox == isStorageListInbox);
        
            if (container != null)
            {
                var state = container.GetCellData();
                // An amount below one removes the slot; otherwise only an active cell gets its
                // view updated. No match does nothing.
                if (state.Amount < 1)
                {
                    RemoveContainer(container);
                }
                else if (container.IsActive)
                {
                    container.GetCellViewController().Update(state, container.Index);
                }
            }
        }
        
        

        public Vector3 GetTargetFocusPoint(int count, int index, float scrollPosition)
        {
            return layoutController.CalculateTargetFocusPoint(count, index, scrollPosition);
        }

        public bool ScrollToSlot(int slotIndex, float duration)
        {
            if (slotIndex < 0 || slotIndex >= CellCount)
            {
                return false;
            }
            
            // Zeroing the velocity stops inertia that would otherwise fight the tween.
            ScrollRect.velocity = Vector2.zero;
            // Syncs the layout to the real content offset, so the focus check compares against
            // where the list actually is.
            layoutController.UpdateLayout(CellCount, Content.localPosition.y);
            // False means the slot is already inside the margins and no scroll is needed.
            if (layoutController.FocusOnSlotIndex(slotIndex))
            {
                // HandlePositionChanged runs on every tween frame, so the base class sees each
                // intermediate position.
                ScrollRect.content.DOLocalMoveY(layoutController.GetCurrentContentYPosition(), duration)
                    .OnUpdate(HandlePositionChanged);
                return true;
            }

            return false;
        }

        public void ShowAddAnimation(int slotIndex, float delay)
        {
            var controller = GetOrActivateCellViewController(slotIndex);
            controller.ShowAddAnimation(delay);
        }

        public CellContainer<StorageSlotState, StorageSlotController, StorageSlotView> GetCellContainer(string isoItemId, bool isStorageListInbox)
        {
            return cellContainers.FirstOrDefault(container =>
                container.GetCellData().Id == isoItemId && container.GetCellData().IsStorageListInbox == isStorageListInbox);
            
        }
        
        public int FindSlotIndex(string isoItemId, bool isStorageListInbox)
        {
            var container = GetCellContainer(isoItemId, isStorageListInbox);
            // -1 when no slot matches the id and inbox flag.
            return container == null ? -1 : container.Index;
        }

        protected override System.Type GetCellViewControllerType(StorageSlotState cellData, int index)
        {
            // Picks the controller class per item; both classes are registered in the slot mapping
            // built in Init.
            return cellData.IsStorageListInbox ? typeof(StorageInboxSlotController) : typeof(StorageSlotController);
        }

        private void InitLayoutController()
        {
            layoutController = InjectionService.Inject(new StorageListLayoutController());
            layoutController.Init(Content.GetComponent<UnityEngine.UI.GridLayoutGroup>(), ViewPort);
        }

        private void AddListeners()
        {
            DraggableScrollRect.onPointerUp.AddListener(OnPointerUp);
        }

        private void RemoveListeners()
        {
            DraggableScrollRect.onPointerUp.RemoveListener(OnPointerUp);
        }

        private void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Any pointer release ends dragging, even when no slot is selected.
            DraggableScrollRect.EnableDragging(false);

            if (selectedSlot != null)
            {
                selectedSlot.SetStayActive(false);
                selectedSlot = null;
            }
        }
    }
}
