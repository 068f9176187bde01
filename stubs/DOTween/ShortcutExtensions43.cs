// Stand-in for DOTween (DG.Tweening): ShortcutExtensions43, the DO... tweens of SpriteRenderer.
using UnityEngine;
using static DG.Tweening.ShortcutExtensions;

namespace DG.Tweening
{
    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.Lerp);
        }
    }
}
