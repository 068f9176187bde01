/*
 * Controls a drawer panel on the hidden object screen. Init stores the view and hides the drawer
 * container. Open and Close raise or lower the animator's OpenCount integer. CreateDrawerAnimation
 * chains these into a DOTween sequence that opens the drawer, shows a gift sprite and closes
 * again. Every method reads the stored view, so Init must run before any other call.
 */
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Shared;
using Sequence = DG.Tweening.Sequence;

namespace Alsanor.Adv5.HiddenObject
{
    public class DrawerViewController
    {
        private static readonly int openCountParameter = Animator.StringToHash("OpenCount");

        protected DrawerView view;

        [Inject] public ICoordinatesConverter CoordinatesConverter { protected get; set; }

        public void Init(DrawerView view)
        {
            // Every other method reads this field, so calling them before Init fails on a null
            // view.
            this.view = view;

            // The drawer starts hidden and only becomes visible when Open or Close activates the
            // container.
            view.DrawerContainer.SetActive(false);
        }

        public void Open()
        {
            view.DrawerContainer.SetActive(true);
            // Open adds one and Close subtracts one, so two Opens followed by one Close leave
            // OpenCount at 1.
            var newValue = view.Animator.GetInteger(openCountParameter) + 1;
            view.Animator.SetInteger(openCountParameter, newValue);
        }

        public void Close()
        {
            view.DrawerContainer.SetActive(true);
            var newValue = view.Animator.GetInteger(openCountParameter) - 1;
            view.Animator.SetInteger(openCountParameter, newValue);
        }


        public Vector2 GetWorldPosition()
        {
            return CoordinatesConverter.GetTweenableUIPosition(view.DrawerContainer.transform.position);
        }

        public Tween PlayChestArrival(float duration)
        {
            // The punch strength equals the image's current scale, with one vibration and
            // elasticity 0.25, and the scale returns to its starting value when the tween ends.
            return view.GiftImage.transform.DOPunchScale(view.GiftImage.transform.localScale, duration, 1, 0.25f);
        }

        /// <summary>
        /// With showObjectDelay 0.5 and stayOpenTime 2, the gift sprite appears 0.5 s after the
        /// drawer opens and Close runs at 2.5 s.
        /// </summary>
        public Sequence CreateDrawerAnimation(Sprite sprite, float showObjectDelay, float stayOpenTime)
        {
            var tween = DOTween.Sequence();

            tween.AppendCallback(() =>
            {
                SetChestActive(false);
                Open();
            });
            tween.AppendInterval(showObjectDelay);
            tween.AppendCallback(() =>
            {
                SetChestSprite(sprite);
                SetChestActive(true);
            });
            tween.AppendInterval(stayOpenTime);
            tween.AppendCallback(Close);

            return tween;
        }

        protected void SetChestActive(bool active)
        {
            // Resetting the scale to one stops a scale left over from an earlier punch from
            // carrying into the next reveal.
            view.GiftImage.transform.localScale = Vector3.one;
            view.GiftImage.gameObject.SetActive(active);
        }

        private void SetChestSprite(Sprite sprite)
        {
            view.GiftImage.sprite = sprite;
        }
    }
}
