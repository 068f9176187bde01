// Stand-in for DOTween (DG.Tweening): ShortcutExtensions46, the DO... tweens of the UI (RectTransform,
// CanvasGroup, Graphic and its Image and text kinds, LayoutElement, ScrollRect).
using System;
using UnityEngine;
using UnityEngine.UI;
using static DG.Tweening.ShortcutExtensions;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition,
                v => target.anchoredPosition = new Vector2(Snap(v.x, snapping), Snap(v.y, snapping)),
                endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition.x, x =>
            {
                var p = target.anchoredPosition;
                p.x = Snap(x, snapping);
                target.anchoredPosition = p;
            }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Make(target, () => target.alpha, a => target.alpha = a, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.Lerp);
        }

        /// <summary>The end value is kept within 0..1.</summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Clamp(endValue, 0f, 1f);
            return Make(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOMinSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => new Vector2(target.minWidth, target.minHeight), v =>
            {
                target.minWidth = Snap(v.x, snapping);
                target.minHeight = Snap(v.y, snapping);
            }, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.horizontalNormalizedPosition, p => target.horizontalNormalizedPosition = Snap(p, snapping),
                endValue, duration, DOTween.Lerp);
        }
    }
}
