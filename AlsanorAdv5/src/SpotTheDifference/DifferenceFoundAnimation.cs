/*
 * Builds the collect animation for a found difference by creating the item tween twice and joining
 * the two sequences. Each sequence punches the item's scale once, scales it toward a size factor
 * while it moves, then shrinks it to zero. The punch is capped both by a size budget and by a
 * maximum scale. Timing and easing come from the scene root's CollectItemAnimationData, read
 * through the injected scene controller, so injection must happen before the tween is created.
 */
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Core.UI;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class DifferenceFoundAnimation : CollectItemAnimation
    {
        private const float InPunchScaleDuration = 0.2f;
        private const float InPunchScaleInPixels = 300;
        /// <summary>
        /// With a 300 budget the cap only matters when the item's larger side is under about 231
        /// (300 / 1.3).
        /// </summary>
        private const float InMaxPunchScale = 1.3f; // Will only apply to very small objects

        public DifferenceFoundAnimation(
            SceneItem item,
            int points,
            Vector2 clickPosition,
            CollectItemAnimationData animationData,
            ISceneItemTextAnimationFactory itemTextAnimationFactory,
            ISceneEffectRenderer effectRenderer,
            SceneCameras sceneCameras
        ) : base(item, points, clickPosition, animationData, itemTextAnimationFactory, effectRenderer, sceneCameras)
        {
        }

        [Inject]
        public SpotTheDifferenceSceneController SpotTheDifferenceSceneController { get; set; }

        protected override Sequence CreateItemTweenSequence()
        {
            // Both sequences target the same item transform, and Join plays the second alongside
            // the first.
            var sequenceOne = CreateItemTweenSequenceInternal();
            var sequenceTwo = CreateItemTweenSequenceInternal();

            return sequenceOne.Join(sequenceTwo);
        }

        private Sequence CreateItemTweenSequenceInternal()
        {
            var collectItemAnimationData = SpotTheDifferenceSceneController.SceneRoot.CollectItemAnimationData;
            var itemScaleFactor = GetItemScaleFactor(collectItemAnimationData.MaxHiddenObjectSize);

            // Allow the item to punch up to 300 pixels in width or height, whichever is bigger
            var imageSizeInPixels = item.Item.GetComponent<SpriteRenderer>().bounds.size;
            // Example: a larger side of 150 gives 300 / 150 = 2, which is clamped to 1.3; a larger
            // side of 600 gives 0.5. A zero-size bounds gives infinity, which Min also clamps to
            // 1.3.
            var punchScale = Mathf.Min(InPunchScaleInPixels / Mathf.Max(imageSizeInPixels.x, imageSizeInPixels.y),
                InMaxPunchScale);

            Sequence sequence = DOTween.Sequence();
            // A vibrato of 1 and elasticity of 0 make the punch go out once and come back without
            // wobbling.
            sequence.Append(item.Item.transform.DOPunchScale(Vector2.one * punchScale, InPunchScaleDuration, 1, 0));
            sequence.Join(item.Item.transform
                .DOScale(new Vector3(itemScaleFactor, itemScaleFactor, 1), collectItemAnimationData.MoveDuration)
                .SetEase(collectItemAnimationData.MoveScaleEaseType));
            // The shrink starts after both the punch and the move have ended; with a MoveDuration
            // of 0.5 it begins at 0.7 s.
            sequence.Insert(InPunchScaleDuration + collectItemAnimationData.MoveDuration,
                item.Item.transform
                    .DOScale(Vector3.zero, collectItemAnimationData.OutScaleDuration)
                    .SetEase(Ease.InBack));
            return sequence;
        }
    }
}
