/*
 * Snaps a scroll list to a cell after each drag. Init subscribes OnEndDrag to the receiver.
 * OnEndDrag picks a cell and starts ScrollToCell as a coroutine held in snapping. StopSnapping
 * cancels that coroutine before each new snap and on Dispose, so at most one snap started here
 * runs at a time.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    /// <summary>
    /// Makes a scroll list come to rest on one cell: when a drag ends, the active cell nearest to
    /// the middle of the viewport is announced through OnSnapChanging and scrolled to the middle.
    /// ScrollToCell does the same for a chosen cell.
    /// </summary>
    public class ScrollRectSnappingController : IDisposable
    {
        private const float SnapDuration = 0.3f;

        private readonly IScrollRectController list;
        private readonly TouchInteractionReceiver receiver;
        /// <summary>
        /// The snap started by OnEndDrag; null when none is held.
        /// </summary>
        private Future<object> snapping;

        public event Action<ICellContainer> OnSnapChanging;

        public ScrollRectSnappingController(IScrollRectController list, TouchInteractionReceiver receiver)
        {
            this.list = list;
            this.receiver = receiver;
        }

        public void Init()
        {
            // Removing first keeps repeated Init calls from subscribing twice.
            receiver.OnEndDragAction.RemoveListener(OnEndDrag);
            receiver.OnEndDragAction.AddListener(OnEndDrag);
        }

        public IEnumerator ScrollToCell(ICellContainer target, float duration)
        {
            // The event fires as soon as ScrollToCell is called, before the returned scroll is
            // run.
            if (OnSnapChanging != null)
            {
                OnSnapChanging(target);
            }

            return list.ScrollToCell(target, duration);
        }

        public void Dispose()
        {
            StopSnapping();
            if (receiver != null)
            {
                receiver.OnEndDragAction.RemoveListener(OnEndDrag);
            }
        }

        private void OnEndDrag(PointerEventData eventData)
        {
            // Nothing is snapped while the list is disabled or has no cell container.
            if (!list.Enabled || !list.AnyCellContainer)
            {
                return;
            }

            StopSnapping();
            snapping = ScrollToCell(NearestToMiddle(), SnapDuration).StartAndCatch();
        }

        private ICellContainer NearestToMiddle()
        {
            // The viewport centre and each cell centre are both taken in world space, so their
            // distances compare directly.
            Vector3 middle = list.ViewPort.TransformPoint(list.ViewPort.rect.center);
            return list.GetActiveCells()
                .OrderBy(cell => Vector3.Distance(cell.RectTransform.TransformPoint(cell.RectTransform.rect.center), middle))
                .First();
        }

        private void StopSnapping()
        {
            if (snapping != null && !snapping.IsCompleted)
            {
                snapping.Cancel();
            }

            snapping = null;
        }
    }
}
