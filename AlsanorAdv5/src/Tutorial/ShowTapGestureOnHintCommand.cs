using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /**
     * Abstract base class for the hint/dialog-tap tutorial in the HO scene.
     * It shows the hint button and requires it to be pressed before the typical dialog/box clicks.
     * This is abstract since there are the two scenarios which show the button at different points in the sequence.
     */
    public abstract class ShowTapGestureOnHintCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        /// <summary>
        /// The order matters. The gesture scene is loaded and initialised, then the hook runs, then
        /// the tap is shown, and it is hidden again after the first interaction.
        /// </summary>
        public virtual IEnumerator Execute()
        {
            SceneGesturesController gestureController = null;

            return SceneLoader
                .Load<SceneGesturesController>(typeof(SceneGesturesRoot), LoadSceneMode.Additive, true)
                .ContinueWith(controller => gestureController = controller)
                .ContinueWith(() => gestureController.Init(GetSortingOrder()))
                .ContinueWith(() =>
                {
                    OnBeforeShowTap();
                    gestureController.ShowTap(GetHintButtonPosition());
                })
                .ContinueWith(() => WaitForInput())
                .ContinueWith(() => gestureController.HideAll());
        }

        private IEnumerator WaitForInput()
        {
            // Any touch, left-mouse hold or scroll ends the wait, even one that is nowhere near
            // the hint button.
            while (!IsInteracting())
            {
                yield return null;
            }
        }

        /**
         * Returns true in all scenarios flagged as interactive.
         */
        private bool IsInteracting()
        {
            // Scroll is checked only when a mouse is present, so devices with touch only rely on
            // touchCount.
            return     Input.touchCount > 0
                    || (Input.mousePresent && (Input.GetMouseButton(0) || Input.GetAxis("Mouse ScrollWheel") != 0f));
        }

        /// <summary>
        /// The gesture canvas order must be above the HO UI canvas, otherwise the tap gesture is
        /// drawn underneath it.
        /// </summary>
        protected abstract int GetSortingOrder();
        protected abstract Vector3 GetHintButtonPosition();

        /**
         * Optional method to override, e.g. if we must reset a cooldown or do other stuff. We can't do it in
         * the Execute method, since wd need to wait until the fullscreen hint button is there before we can access
         * the view.
         */
        protected virtual void OnBeforeShowTap() {}
    }
}
