/*
 * Shows a confirm/cancel popup on a ConfirmPopupRoot view. Display sets the message, adds one
 * listener to each button and shows the view. Either button first calls Dispose, which removes all
 * button listeners and hides the view, and then runs the caller's action.
 */
using System;
using UnityEngine.Events;

namespace Alsanor.Adv5.Settings
{
    public class ConfirmPopupController : IDisposable
    {
        private ConfirmPopupRoot view;

        public ConfirmPopupController(ConfirmPopupRoot view)
        {
            this.view = view;
            view.gameObject.SetActive(false);
        }

        public void Display(string text, Action confirmAction, Action cancleAction)
        {
            view.ConfirmText.text = text;
            view.ConfirmButton.onClick.AddListener(() =>
            {
                // Dispose runs before the action, so an action that calls Display again keeps its
                // new listeners.
                Dispose();
                confirmAction();
            });
            view.CancelButton.onClick.AddListener(() =>
            {
                Dispose();
                cancleAction();
            });
            view.gameObject.SetActive(true);
        }

        public void Dispose()
        {
            view.ConfirmButton.onClick.RemoveAllListeners();
            view.CancelButton.onClick.RemoveAllListeners();

            view.gameObject.SetActive(false);
        }
    }
}
