/*
 * In the CI environment, loads the touch overlay scene additively and shows its skip button, which
 * runs the given callback once. After a click, or on Dispose, the listener is removed, the button
 * is hidden and the callback is dropped.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Core.CoroutinesExtension;
using static Alsanor.Adv5.Core.ActionExtension;

namespace Alsanor.Adv5.Tutorial
{
    public class TouchOverlayCiSkipCommand : ICommand, IDisposable
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        private Action onClick;
        private Button skipButton;

        public TouchOverlayCiSkipCommand(Action onClick)
        {
            this.onClick = onClick;
        }

        public void Execute()
        {
            // Outside CI nothing is loaded and no button appears.
            if (AppEnvironment.GetCurrent() != AppEnvironment.CI)
                return;

            SceneLoader.Load<TouchOverlayController>(typeof(TouchOverlayRoot), LoadSceneMode.Additive, true)
                .ContinueWith(ctrl =>
                {
                    // The button is wired only after the load finishes, inside this continuation.
                    skipButton = ctrl.SceneRoot.SkipButton;
                    skipButton.gameObject.SetActive(true);
                    skipButton.onClick.AddListener(ClickAction);
                }).StartAndCatch();
        }
        
        private void ClickAction()
        {
            onClick.SafeInvoke();
            Dispose();
        }

        public void Dispose()
        {
            // If Dispose runs before the load finishes, skipButton is still null and only the
            // callback is cleared.
            if (skipButton != null)
            {
                skipButton.onClick.RemoveListener(ClickAction);
                skipButton.gameObject.SetActive(false);
            }
            onClick = null;
        }
    }
}
