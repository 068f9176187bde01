using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Moves the island's camera: drags pan it inside the island's bounds, CenterAt brings an iso
    /// item or a world position into the middle of the view.
    /// </summary>
    public class IslandMovementController : IDisposable
    {
        [Inject] public InjectionService InjectionService { private get; set; }

        private PanIslandController panIslandController;

        public void Init(Bounds bounds, float elasticEdgeRadius, Camera camera)
        {
            panIslandController.SafeDispose();
            panIslandController = InjectionService.Inject(new PanIslandController(bounds, elasticEdgeRadius, camera));
        }

        public void Dispose()
        {
            panIslandController.SafeDispose();
            panIslandController = null;
        }

        public void BeginDrag(PointerEventData eventData)
        {
            panIslandController.BeginDrag();
        }

        public void Drag(PointerEventData eventData)
        {
            panIslandController.Drag(eventData.delta);
        }

        public void EndDrag(PointerEventData eventData)
        {
            panIslandController.EndDrag();
        }

        /// <summary>
        /// Centres the camera on the middle of the item's tiles; see the other CenterAt.
        /// </summary>
        public YieldInstruction CenterAt(IsoItemState isoItem, float duration = -1f, Rect viewPortRect = default(Rect))
        {
            var size = isoItem.Config != null ? isoItem.Config.Size : 1;
            return CenterAt(Grid.WorldPositionUsingAlignment(isoItem.Origin, size, Alignment.Center), duration, viewPortRect);
        }

        /// <summary>
        /// With a duration of 0 or less the camera jumps and null is given; else the camera glides
        /// and the instruction waits for it.
        /// </summary>
        public YieldInstruction CenterAt(Vector3 position, float duration = -1f, Rect viewPortRect = default(Rect))
        {
            return panIslandController == null ? null : panIslandController.CenterAt(position, duration, viewPortRect);
        }

        public void SetCameraPosition(Vector3 position)
        {
            panIslandController.SetCameraPosition(position);
        }

        public Vector3 GetCameraPosition()
        {
            return panIslandController.GetCameraPosition();
        }

        public bool IsInBounds()
        {
            return panIslandController != null && panIslandController.IsInBounds();
        }
    }
}
