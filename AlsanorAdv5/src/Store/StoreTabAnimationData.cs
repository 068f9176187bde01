/*
 * Serializable tuning for the store tab bar: expanded and collapsed tab widths, spacing, and the
 * highlight move's ease and duration.
 */
using System;
using DG.Tweening;

namespace Alsanor.Adv5.Store
{
    [Serializable]
    public class StoreTabAnimationData
    {
        public float ExpandedTabWidth = 650f;
        public float CollapsedTabWidth = 150f;
        public float Spacing = 150f;
        public Ease HighlightAnimationCurve = Ease.InOutQuart;
        public float HighlightAnimationDuration = 0.2f;
    }
}
