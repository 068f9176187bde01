/*
 * Drives the Facebook connect button of the settings. Init must run first, to set the label from
 * the login state and hook the click, and Dispose unhooks it.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Settings
{
    /// <summary>
    /// The Facebook button of the social settings: connects when the player is not logged in,
    /// else logs out (which deletes the Facebook user from this device).
    /// </summary>
    public class ConnectButtonViewController : IDisposable
    {
        [Inject]
        public IFacebookService FacebookService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        private Button button;
        private TextMeshProUGUI text;

        public void Init(Button button, TextMeshProUGUI text)
        {
            this.button = button;
            this.text = text;
            UpdateText();
            button.onClick.AddListener(OnClick);
        }

        public void Dispose()
        {
            // The null check covers a Dispose that runs without a prior Init.
            if (button != null)
            {
                button.onClick.RemoveListener(OnClick);
            }
        }

        private void UpdateText()
        {
            text.text = LocalisationService.GetText(FacebookService.IsLoggedIn() ? "popup.social.logout" : "popup.social.connect");
        }

        private void OnClick()
        {
            // Disabling the button blocks a second click while a command runs. The login state is
            // read again at click time rather than taken from the label.
            button.interactable = false;
            var action = FacebookService.IsLoggedIn()
                ? InjectionService.Inject(new LogoutFromFacebookAndDeleteUserCommand()).Execute()
                : InjectionService.Inject(new LoginWithFacebookCommand("settings")).Execute();
            // Once the command finishes, the button is enabled again and the label follows the new
            // login state.
            action.ContinueWith(() =>
                {
                    button.interactable = true;
                    UpdateText();
                })
                .StartAndCatch();
        }
    }
}
