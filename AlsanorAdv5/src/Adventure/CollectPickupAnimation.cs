using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// What a collected pickup does: its picture flies from the scene to its inventory slot in the
    /// UI and shrinks away there.
    /// </summary>
    public class CollectPickupAnimation
    {
        private readonly PickupComponent pickup;
        private readonly CollectPickupAnimationData animationData;
        private readonly Camera uiCamera;
        private readonly Camera sceneCamera;

        [Inject]
        public SlotsController SlotsController { private get; set; }

        public CollectPickupAnimation(PickupComponent pickup, CollectPickupAnimationData animationData, Camera uiCamera, Camera sceneCamera)
        {
            this.pickup = pickup;
            this.animationData = animationData ?? new CollectPickupAnimationData();
            this.uiCamera = uiCamera;
            this.sceneCamera = sceneCamera;
        }

        /// <summary>
        /// The slot's place is taken from UI space to the screen and from there into the scene.
        /// </summary>
        public Sequence CreateTween()
        {
            var picture = pickup.Item.Item != null ? pickup.Item.Item.transform : pickup.Item.transform;
            var screenPosition = RectTransformUtility.WorldToScreenPoint(uiCamera, SlotsController.GetSlotPosition(pickup));
            var target = sceneCamera != null ? sceneCamera.ScreenToWorldPoint(screenPosition) : (Vector3)screenPosition;

            var sequence = DOTween.Sequence();
            sequence.Append(picture.DOMoveX(target.x, animationData.MoveDuration).SetEase(animationData.MoveXEaseType));
            sequence.Join(picture.DOMoveY(target.y, animationData.MoveDuration).SetEase(animationData.MoveYEaseType));
            sequence.Append(picture.DOScale(Vector3.zero, animationData.OutScaleDuration).SetEase(Ease.InBack));
            return sequence;
        }
    }
}
