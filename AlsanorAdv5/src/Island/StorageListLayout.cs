/*
 * Computes scroll offsets for a two-column grid of fixed-size cells, so a slot can be brought into
 * view with a margin and its centre located relative to the viewport. ContentYPosition is the
 * upward scroll of the content, clamped between 0 and the overflow height, and FocusPoint is
 * recomputed whenever it is set.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class StorageListLayout
    {
        /// <summary>
        /// Margin kept between a focused cell and the viewport edge.
        /// </summary>
        private const float FocusContentOffset = 35f;
        
        public readonly int Count;

        public readonly float ContentMinYPosition;
        public readonly float ContentMaxYPosition;
        
        public Vector2 FocusPoint { get; private set; }
        
        public float ContentYPosition { get; private set; }

        private readonly RectOffset padding;
        private readonly Vector2 spacing;
        private readonly Vector2 cellSize;
        private readonly float viewportHeight;
        private readonly Vector2 cellCenter;
        private readonly float xOffset;
        private Vector2 localFocusPoint;

        public StorageListLayout(int count, RectOffset padding, Vector2 spacing, Vector2 cellSize, Vector2 viewPortSize)
        {
            Count = count;
            this.padding = padding;
            this.spacing = spacing;
            this.cellSize = cellSize;
            viewportHeight = viewPortSize.y;
            cellCenter = cellSize * 0.5f;
            // Two columns, so 5 items make 3 rows. With cell height 200, spacing 10 and padding 20
            // top and bottom the content is 660 tall; with a 400 viewport the max position is 260.
            var rowCount = Mathf.CeilToInt(count / 2f);
            var contentSize = padding.top + padding.bottom + rowCount * cellSize.y + Mathf.Max(0, rowCount - 1) * spacing.y;
            // Left edge of the two columns when centred in the viewport; width 600, cell 200 and
            // spacing 10 give 95.
            xOffset = viewPortSize.x * 0.5f - (cellSize.x + spacing.x * 0.5f);

            ContentMinYPosition = 0f;
            ContentMaxYPosition = contentSize - viewportHeight;
        }

        public void SetContentYPosition(float contentYPosition)
        {
            ContentYPosition = ClampContentYPosition(contentYPosition);
            FocusPoint = new Vector2(localFocusPoint.x + xOffset, ContentYPosition + localFocusPoint.y);
        }

        public bool FocusOnSlotIndex(int index)
        {
            index = Mathf.Clamp(index, 0, Count - 1);
            var x = cellCenter.x + (index % 2) * (cellSize.x + spacing.x) + padding.left;
            // Cell centre in content space, with y negative downwards. Index 3 with the sizes
            // above and left padding 0 is column 1, row 1: x 310, y -330.
            var y = -1f * (cellCenter.y + (index / 2) * (cellSize.y + spacing.y)) - padding.top;
            
            localFocusPoint = new Vector2(x, y);

            var upperBorderY = GetYForUpperBorderAlignment(localFocusPoint);
            // The upper check runs first. For index 3 the upper bound is 330 - 100 - 35 = 195 and
            // the lower is 330 + 100 - 400 + 20 + 35 = 85; positions above 195 or below 85 move to
            // that bound and return true.
            if (ContentYPosition > upperBorderY)
            {
                SetContentYPosition(upperBorderY);
                return true;
            }

            var lowerBorderY = GetYForLowerBorderAlignment(localFocusPoint);
            if (ContentYPosition < lowerBorderY)
            {
                SetContentYPosition(lowerBorderY);
                return true;
            }

            // The slot is already in view, so the position stays and only FocusPoint is refreshed.
            SetContentYPosition(ContentYPosition);
            return false;
        }

        private float ClampContentYPosition(float targetPosition)
        {
            // The minimum is applied last, so when content is shorter than the viewport and the
            // max is negative, the result is 0.
            return Mathf.Max(Mathf.Min(targetPosition, ContentMaxYPosition), ContentMinYPosition);
        }

        private float GetYForUpperBorderAlignment(Vector2 localFocusPoint)
        {
            var contentPosition = -localFocusPoint.y - cellCenter.y - FocusContentOffset; 
            return ClampContentYPosition(contentPosition);
        }

        private float GetYForLowerBorderAlignment(Vector2 localFocusPoint)
        {
            var contentPosition = -localFocusPoint.y + cellCenter.y - viewportHeight + padding.bottom + FocusContentOffset;
            return ClampContentYPosition(contentPosition);
        }
    }
}
