/*
 * Scrolls a ScrollRect so a chosen object moves to the position GetTargetPos computes, either at
 * once or through a DOTween tween that a coroutine can wait on. Both CenterObject overloads
 * rebuild the content layout before measuring, so items added this frame have current rects.
 * GetDistanceToCenter reuses the same target calculation to report the remaining horizontal
 * distance.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class ScrollRectExtensions
    {
        /// <summary>
        /// Center specified object to ScrollRect immediately.
        /// </summary>
        public static void CenterObject(this ScrollRect rect, Transform target)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect.content);
            var target_pos = GetTargetPos(rect, target);
            rect.content.anchoredPosition = target_pos;
        }

        /// <summary>
        /// Center specified object to ScrollRect.
        /// </summary>
        public static IEnumerator CenterObject(this ScrollRect rect, Transform target, float duration, TweenCallback onUpdate = null, Ease ease = Ease.Unset, bool relativeTimeScale = false)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect.content);
            var target_pos = GetTargetPos(rect, target);
            // The target is computed once, so layout changes during the tween do not change where
            // it ends.
            var tween = rect.content.DOAnchorPos(target_pos, duration, false);
            tween.SetEase(ease);
            if (onUpdate != null)
                tween.OnUpdate(onUpdate);
            tween.Play();

            return Coroutines.Coroutines.Yield<YieldInstruction>(tween.WaitForCompletion());
        }

        public static void ApplyPlatformSettings(this ScrollRect rect)
        {
        }

        /// <summary>
        /// Gets horizontal distance between the current content position and the position centering the object
        /// </summary>
        public static float GetDistanceToCenter(this ScrollRect rect, Transform target)
        {
            var targetPos = GetTargetPos(rect, target);
            // Positive when the content sits to the right of the target position: anchored x 120
            // with target x 20 gives 100. Unlike CenterObject, this method does not rebuild the
            // layout.
            return (rect.content.anchoredPosition - targetPos).x;
        }

        private static Vector2 GetTargetPos(ScrollRect rect, Transform target)
        {
            // Offset from the target to the content's pivot, with both points taken in
            // viewport-local space.
            var target_pos = (Vector2)(rect.viewport.InverseTransformPoint(rect.content.position) - rect.viewport.InverseTransformPoint(target.position));

            // Half of how far the content exceeds the viewport sets the clamp range. For example,
            // content 1000 wide in a viewport 400 wide allows x from -300 to 300.
            var horizontalOverflow = (rect.content.rect.width - rect.viewport.rect.width) / 2.0f;
            var verticalOverflow = (rect.content.rect.height - rect.viewport.rect.height) / 2.0f;
            // An axis the ScrollRect cannot scroll keeps its current anchored coordinate.
            target_pos = new Vector2(rect.horizontal ? Mathf.Clamp(target_pos.x, -horizontalOverflow, horizontalOverflow) : rect.content.anchoredPosition.x,
                rect.vertical ? Mathf.Clamp(target_pos.y, -verticalOverflow, verticalOverflow) : rect.content.anchoredPosition.y);

            return target_pos;
        }
    }
}
