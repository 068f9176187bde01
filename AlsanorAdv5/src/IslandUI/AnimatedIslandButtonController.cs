using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandUI
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    /// <summary>
    /// Base of the island buttons that slide in and out through their animator. A button is only
    /// shown while it is enabled: SetEnabled(true) shows it, SetEnabled(false) hides it, and Show
    /// does nothing for a disabled button. The futures end once the animation has played.
    /// </summary>
    public abstract class AnimatedIslandButtonController : IIslandButtonController
    {
        /// <summary>
        /// Animator bool that plays the show (true) or hide (false) animation.
        /// </summary>
        private static readonly int VisibleParameter = Animator.StringToHash("Visible");

        /// <summary>
        /// Length of the show and hide animations.
        /// </summary>
        private const float AnimationDuration = 0.25f;

        private Animator animator;
        private GameObject buttonObject;
        private Future<object> runningAnimation;

        public bool IsEnabled { get; private set; }

        /// <summary>
        /// True while the button is shown (or showing).
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// The button starts hidden; subclasses enable it once they know it should be shown.
        /// </summary>
        protected void Init(Animator animator, GameObject buttonObject)
        {
            this.animator = animator;
            this.buttonObject = buttonObject;
            IsVisible = false;
            if (buttonObject != null)
            {
                buttonObject.SetActive(false);
            }
        }

        public virtual Future<object> Show()
        {
            if (!IsEnabled)
            {
                return Coroutines.Start(Coroutines.Empty());
            }

            return Animate(true);
        }

        public virtual Future<object> Hide()
        {
            return Animate(false);
        }

        public virtual Future<object> SetEnabled(bool value)
        {
            IsEnabled = value;
            return value ? Show() : Hide();
        }

        public abstract void Refresh();

        public virtual void Dispose()
        {
            runningAnimation.SafeDispose();
            runningAnimation = null;
        }

        /// <summary>
        /// A button already in the asked state is left alone; otherwise the running animation is
        /// cut short and the new one plays. The object is active while the button is shown and
        /// goes inactive once the hide animation has played.
        /// </summary>
        private Future<object> Animate(bool visible)
        {
            if (IsVisible == visible || buttonObject == null)
            {
                return Coroutines.Start(Coroutines.Empty());
            }

            IsVisible = visible;
            runningAnimation.SafeDispose();
            runningAnimation = Coroutines.Start(PlayAnimation(visible));
            return runningAnimation;
        }

        private IEnumerator PlayAnimation(bool visible)
        {
            if (visible)
            {
                buttonObject.SetActive(true);
            }

            if (animator != null)
            {
                animator.SetBool(VisibleParameter, visible);
            }

            yield return new WaitForSeconds(AnimationDuration);

            if (!visible && buttonObject != null)
            {
                buttonObject.SetActive(false);
            }
        }
    }
}
