using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// Waits for the player's tap through the touch overlay: over a target on screen (a UI element,
    /// a rect in the overlay's canvas, or a 3D item's bounds seen by a camera), or anywhere on the
    /// screen when no target is given. The tap only moves the tutorial on; the target's own action
    /// is left to the caller. A given animator is sent its pressed trigger when the tap is seen, so
    /// the covered button still looks pressed.
    /// </summary>
    public class AwaitTouchCommand : ICommandAsync
    {
        private const string PressedTrigger = "Pressed";

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        private readonly Transform target;
        private readonly Animator animator;
        private readonly Rect? rect;
        private readonly Bounds? bounds;
        private readonly Camera camera;

        /// <summary>
        /// A tap anywhere on the screen.
        /// </summary>
        public AwaitTouchCommand()
        {
        }

        public AwaitTouchCommand(Transform target) : this(target, null)
        {
        }

        public AwaitTouchCommand(Transform target, Animator animator)
        {
            this.target = target;
            this.animator = animator;
        }

        public AwaitTouchCommand(Button button) : this(button.transform, button.animator)
        {
        }

        /// <summary>
        /// A rect already in the overlay's canvas space.
        /// </summary>
        public AwaitTouchCommand(Rect rect)
        {
            this.rect = rect;
        }

        /// <summary>
        /// World bounds of a scene object, seen by camera.
        /// </summary>
        public AwaitTouchCommand(Bounds bounds, Camera camera)
        {
            this.bounds = bounds;
            this.camera = camera;
        }

        public IEnumerator Execute()
        {
            // The overlay that BlockTouchCommand loaded is reused; it is loaded here only when no
            // tutorial blocked touch before.
            return SceneLoader.Load<TouchOverlayController>(typeof(TouchOverlayRoot), LoadSceneMode.Additive, false, true)
                .ContinueWith(controller => AwaitTouch(controller))
                .ContinueWith(() =>
                {
                    if (animator != null)
                    {
                        animator.SetTrigger(PressedTrigger);
                    }
                });
        }

        private IEnumerator AwaitTouch(TouchOverlayController controller)
        {
            if (bounds.HasValue)
            {
                return controller.InitAndAwaitTouch(bounds.Value, camera);
            }

            if (rect.HasValue)
            {
                return controller.InitAndAwaitTouch(rect.Value);
            }

            var rectTransform = target as RectTransform;
            if (rectTransform != null)
            {
                return controller.InitAndAwaitTouch(rectTransform);
            }

            // No target on the canvas: the whole overlay canvas is the button.
            return controller.InitAndAwaitTouch(((RectTransform) controller.SceneRoot.Canvas.transform).rect);
        }
    }
}
