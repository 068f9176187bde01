/*
 * Wraps a UI Button so a tutorial step can poll whether it was clicked. Init hooks the click, and
 * the first click sets IsPressed and unhooks the button, so later clicks change nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Alsanor.Adv5.Core.DisposableExtension;

namespace Alsanor.Adv5.Tutorial
{
    public class TouchOverlayButton : IDisposable
    {
        public RectTransform Target { get; private set; }
        public bool IsPressed { get; private set; }
        
        private Button button;

        public void Init(Button button, RectTransform target)
        {
            this.button = button;
            Target = target;
            IsPressed = false;
            button.onClick.AddListener(Press);
        }

        public void Dispose()
        {
            if (button != null)
            {
                // Removes every listener on the button, not only Press. The null check makes
                // repeated Dispose calls do nothing.
                button.onClick.RemoveAllListeners();
                button = null;
            }
        }

        private void Press()
        {
            IsPressed = true;
            Dispose();
        }
    }
}
