/*
 * Serializable tuning values for shop tab widths and spacing, plus the DOTween ease and duration
 * of the highlight.
 */
using DG.Tweening;

namespace Alsanor.Adv5.Island
{
    [System.Serializable]
    public class ShopTabAnimationData
    {
        public float ExpandedTabWidth = 650;
        public float CollapsedTabWidth = 150;
        public float Spacing = 150;

        public Ease HighlightAnimationCurve = Ease.InOutQuart;
        public float HighlightAnimationDuration = 0.2f;
    }
}
