using Alsanor.Adv5.Core;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// Base of the controllers behind a resource view of the HUD. HudViewControllerService hands
    /// the controller its view through OnRegistered (again whenever another HUD group shows the
    /// resource); subclasses tween the amount text in TweenResource. While updates are prevented,
    /// UpdateResource leaves the view alone, so doobers can count the amount up as they land
    /// through ForceUpdateResource(addValue).
    /// </summary>
    public abstract class HudViewController : IHudViewController
    {
        /// <summary>
        /// How long the amount takes to count to a new value.
        /// </summary>
        protected const float TweenDuration = 0.5f;

        /// <summary>
        /// Half a cycle of the icon's flashing pulse.
        /// </summary>
        protected const float PunchIconLoopDuration = 0.25f;

        /// <summary>
        /// Scale factor of the icon at the top of a flash or pulse.
        /// </summary>
        protected static readonly Vector3 PunchIconScale = new Vector3(1.2f, 1.2f, 1f);

        protected ResourceHudView controlledView;
        protected bool isUpdatePrevented;

        private Tweener flashTween;
        private Vector3 iconScale = Vector3.one;

        /// <summary>
        /// The view this controller writes to; null until it is registered.
        /// </summary>
        protected ResourceHudView View
        {
            get { return controlledView; }
        }

        /// <summary>
        /// Short name of the view used by HeartsHudViewController.
        /// </summary>
        protected ResourceHudView dun
        {
            get { return controlledView; }
        }

        /// <summary>
        /// The HUD group whose view this controller shows.
        /// </summary>
        public HudGroupType GroupType { get; private set; }

        public abstract void Init();

        /// <summary>
        /// Takes the view over; a flash still running on the previous view is stopped first.
        /// </summary>
        public virtual void OnRegistered(ResourceHudView view, HudGroupType groupType)
        {
            StopFlash();
            controlledView = view;
            GroupType = groupType;
            iconScale = IconTransform != null ? IconTransform.localScale : Vector3.one;
        }

        public void PreventUpdate()
        {
            isUpdatePrevented = true;
        }

        /// <summary>
        /// Lets updates through again and brings the view to the current value, in case fewer
        /// doobers landed than the amount that changed.
        /// </summary>
        public void ContinueUpdate()
        {
            isUpdatePrevented = false;
            UpdateResource(true);
        }

        public void UpdateResource(bool isAnimated = true)
        {
            if (isUpdatePrevented)
            {
                return;
            }

            ForceUpdateResource(isAnimated);
        }

        public void ForceUpdateResource(bool isAnimated = true)
        {
            if (controlledView == null)
            {
                return;
            }

            TweenResource(isAnimated ? TweenDuration : 0f);
        }

        public void ForceUpdateResource(int addValue)
        {
            if (controlledView == null)
            {
                return;
            }

            TweenResource(addValue, TweenDuration);
        }

        /// <summary>
        /// Screen position of the icon, where doobers of this resource fly to.
        /// </summary>
        public virtual Vector2 IconScreenPosition()
        {
            if (controlledView == null)
            {
                return Vector2.zero;
            }

            var canvas = controlledView.GetComponentInParent<Canvas>();
            var camera = canvas != null ? canvas.worldCamera : null;
            return RectTransformUtility.WorldToScreenPoint(camera, IconTransform.position);
        }

        /// <summary>
        /// One pulse of the icon lasting duration seconds.
        /// </summary>
        public virtual void FlashIcon(float duration)
        {
            if (IconTransform == null)
            {
                return;
            }

            StopFlash();
            flashTween = IconTransform.DOPunchScale(Vector3.Scale(iconScale, PunchIconScale) - iconScale, Mathf.Max(duration, 0.05f), 1, 0f);
        }

        /// <summary>
        /// Pulses the icon until it is switched off; switching off puts the icon back to its scale.
        /// </summary>
        public virtual void FlashIcon(bool flashingActive)
        {
            if (IconTransform == null)
            {
                return;
            }

            StopFlash();
            if (flashingActive)
            {
                flashTween = IconTransform.DOScale(Vector3.Scale(iconScale, PunchIconScale), PunchIconLoopDuration).SetLoops(-1, LoopType.Yoyo);
            }
        }

        public virtual void Dispose()
        {
            StopFlash();
            controlledView = null;
        }

        /// <summary>
        /// Brings the view to the current value over duration seconds (0: at once).
        /// </summary>
        protected abstract void TweenResource(float duration);

        /// <summary>
        /// Counts the view up by addValue over duration seconds, whatever the current value is.
        /// </summary>
        protected abstract void TweenResource(int addValue, float duration);

        private Transform IconTransform
        {
            get
            {
                if (controlledView == null)
                {
                    return null;
                }

                return controlledView.Icon != null ? controlledView.Icon.transform : controlledView.transform;
            }
        }

        private void StopFlash()
        {
            flashTween.SafeKill(false);
            flashTween = null;
            if (IconTransform != null)
            {
                IconTransform.localScale = iconScale;
            }
        }
    }
}
