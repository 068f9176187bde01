/*
 * Keeps the current StorageListLayout for the list and builds layouts from the grid's padding,
 * spacing and cell size plus the viewport size. The cached layout is rebuilt only when the cell
 * count changes, so a size change with the same count reuses the old one. Init must come before
 * any other call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class StorageListLayoutController
    {
        private GridLayoutGroup gridLayoutGroup;
        private RectTransform viewport;
        private StorageListLayout currentLayout;

        public void Init(GridLayoutGroup gridLayoutGroup, RectTransform viewport)
        {
            this.gridLayoutGroup = gridLayoutGroup;
            this.viewport = viewport;
        }

        public void UpdateLayout(int count, float contentYPosition)
        {
            if (currentLayout == null || count != currentLayout.Count)
            {
                currentLayout = CreateLayout(count);
            }
            currentLayout.SetContentYPosition(contentYPosition);
        }

        public bool FocusOnSlotIndex(int slotIndex)
        {
            // Returns false here, and 0 below, until UpdateLayout has built a layout.
            return currentLayout != null && currentLayout.FocusOnSlotIndex(slotIndex);
        }

        public float GetCurrentContentYPosition()
        {
            return currentLayout == null ? 0f : currentLayout.ContentYPosition;
        }

        public Vector3 CalculateTargetFocusPoint(int count, int index, float scrollPosition)
        {
            // A throwaway layout; the cached one is not touched.
            var layout = CreateLayout(count);
            // Normalized 1 maps to the top (0) and 0 to the bottom (ContentMaxYPosition);
            // Mathf.Lerp clamps the fraction to 0..1.
            var y = Mathf.Lerp(layout.ContentMaxYPosition, layout.ContentMinYPosition, scrollPosition);
            layout.SetContentYPosition(y);
            layout.FocusOnSlotIndex(index);

            return layout.FocusPoint;
        }

        private StorageListLayout CreateLayout(int elementCount)
        {
            return new StorageListLayout(elementCount, gridLayoutGroup.padding, gridLayoutGroup.spacing, gridLayoutGroup.cellSize, viewport.rect.size);
        }
    }
}
