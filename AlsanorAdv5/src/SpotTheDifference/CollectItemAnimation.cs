using DG.Tweening;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.Core.UI
{
    /// <summary>
    /// What a found item does: it punches, flies to its place in the UI and shrinks away, while a
    /// text with the points it gave rises from where it was tapped.
    /// </summary>
    public class CollectItemAnimation
    {
        private const float TextRiseDistance = 1f;

        protected readonly SceneItem item;
        protected readonly int points;
        protected readonly Vector2 clickPosition;
        protected readonly CollectItemAnimationData animationData;
        protected readonly ISceneItemTextAnimationFactory itemTextAnimationFactory;
        protected readonly ISceneEffectRenderer effectRenderer;
        protected readonly SceneCameras sceneCameras;

        public CollectItemAnimation(SceneItem item, int points, Vector2 clickPosition,
            CollectItemAnimationData animationData, ISceneItemTextAnimationFactory itemTextAnimationFactory,
            ISceneEffectRenderer effectRenderer, SceneCameras sceneCameras)
        {
            this.item = item;
            this.points = points;
            this.clickPosition = clickPosition;
            this.animationData = animationData;
            this.itemTextAnimationFactory = itemTextAnimationFactory;
            this.effectRenderer = effectRenderer;
            this.sceneCameras = sceneCameras;
        }

        /// <summary>
        /// The item and its points text, joined in one sequence; the item is drawn above the scene
        /// while it flies.
        /// </summary>
        public Sequence CreateTween()
        {
            effectRenderer.RenderWithEffectOverlayCamera(item.Item);
            var sequence = DOTween.Sequence();
            sequence.Append(CreateItemTweenSequence());
            sequence.Join(CreateTextTweenSequence());
            return sequence;
        }

        /// <summary>
        /// The item moves to its place in the UI, scaled to the size it has there, then shrinks to
        /// nothing.
        /// </summary>
        protected virtual Sequence CreateItemTweenSequence()
        {
            var itemTransform = item.Item.transform;
            var target = sceneCameras.UIToSceneWorldPosition(itemTextAnimationFactory.GetItemWorldPosition(item));
            var scaleFactor = GetItemScaleFactor(animationData.MaxHiddenObjectSize);

            var sequence = DOTween.Sequence();
            sequence.Append(itemTransform.DOMoveX(target.x, animationData.MoveDuration).SetEase(animationData.MoveXEaseType));
            sequence.Join(itemTransform.DOMoveY(target.y, animationData.MoveDuration).SetEase(animationData.MoveYEaseType));
            sequence.Join(itemTransform.DOScale(new Vector3(scaleFactor, scaleFactor, 1), animationData.MoveDuration)
                .SetEase(animationData.MoveScaleEaseType));
            sequence.Append(itemTransform.DOScale(Vector3.zero, animationData.OutScaleDuration).SetEase(Ease.InBack));
            return sequence;
        }

        /// <summary>
        /// The scale at which the item's larger side is MaxHiddenObjectSize units; items already
        /// that small keep their size.
        /// </summary>
        protected float GetItemScaleFactor(int maxHiddenObjectSize)
        {
            var renderer = item.Item.GetComponent<SpriteRenderer>();
            if (renderer == null)
            {
                return 1f;
            }

            var size = renderer.bounds.size;
            var largestSide = Mathf.Max(size.x, size.y);
            if (largestSide <= 0f)
            {
                return 1f;
            }

            return Mathf.Min(1f, maxHiddenObjectSize / largestSide) * item.Item.transform.localScale.x;
        }

        private Sequence CreateTextTweenSequence()
        {
            var sequence = DOTween.Sequence();
            var text = itemTextAnimationFactory.CreateTextAnimation();
            if (text == null)
            {
                return sequence;
            }

            var label = text.GetComponentInChildren<TMP_Text>();
            if (label != null)
            {
                label.text = points.ToString();
            }

            var uiCamera = sceneCameras.UICamera;
            var start = uiCamera.ScreenToWorldPoint(new Vector3(clickPosition.x, clickPosition.y, uiCamera.nearClipPlane));
            text.position = start;
            sequence.Append(text.DOMoveY(start.y + TextRiseDistance, animationData.MoveDuration + animationData.OutScaleDuration));
            sequence.AppendCallback(() => Object.Destroy(text.gameObject));
            return sequence;
        }
    }
}
