/*
 * Stops a Unity UI button from reacting to clicks by disabling its Button component and enabling
 * it again later. PreventDoubleTap does this briefly after every click.
 * ToggleInputWhileAwaitingCoroutine keeps the button disabled while a caller's coroutine runs.
 */
using System.Collections;
using UnityEngine.UI;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core
{
    public static class ButtonExtensions
    {
        public static void PreventDoubleTap(this Button button)
        {
            Button localButton = button;
            button.onClick.AddListener(() => { BlockButtonCoroutine(localButton).StartAndCatch(); });
        }

        /// <summary>
        /// A disabled Button component ignores clicks. The null check uses Unity's overloaded
        /// equality, so a button destroyed during the wait is left alone.
        /// </summary>
        static IEnumerator BlockButtonCoroutine(Button button)
        {
            button.enabled = false;
            yield return AwaitConstants.WaitHalfSecond;
            if (button != null)
            {
                button.enabled = true;
            }
        }

        public static IEnumerator ToggleInputWhileAwaitingCoroutine(this Button button, System.Func<IEnumerator> coroutine)
        {
            return Alsanor.Coroutines.Coroutines.Empty()
                .ContinueWith(() =>
                {
                    bool enabled = false;
                    button.enabled = enabled;
                    return enabled;
                })
                .ContinueWith(() => coroutine())
                .ContinueWith(() =>
                {
                    bool enabled = true;
                    button.enabled = enabled;
                    return enabled;
                });
        }
    }
}
