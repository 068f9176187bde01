/*
 * Shows the personalisation opt-out popup from settings and lets a caller wait for the player's
 * choice as a bool. DisplayAndAwait creates a fresh completion, blurs all cameras, fills the
 * texts, then chains display, listener setup and the wait in that order. Each of the close,
 * confirm and cancel handlers hides the popup and completes that wait.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Settings
{
    public class PersonalisationPopupController : PopupSceneController<PersonalisationPopupController, PersonalisationPopupRoot>
    {
        /// <summary>
        /// Replaced on every DisplayAndAwait call, so the handlers complete only the latest wait;
        /// they need that call to have run first.
        /// </summary>
        private WaitForCompletion<bool> waitForOptionChanged;

        [Inject]
        public BlurController BlurController { get; private set; }

        public IEnumerator<bool> DisplayAndAwait()
        {
            waitForOptionChanged = new WaitForCompletion<bool>();

            BlurController.Blur(BlurCamera.All, typeof(PersonalisationPopupController));

            InitTexts();

            // This controller adds its listeners only after Display has finished, so these buttons
            // cannot complete the wait while the popup is still being shown.
            return Display().ContinueWith(() => { AddListeners(); })
                .ContinueWith(() => waitForOptionChanged.Await());
        }

        protected override void OnCloseAction()
        {
            Hide();
            waitForOptionChanged.Complete(false);
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            SceneRoot.ConfirmButton.onClick.AddListener(OnConfirmButton);
            SceneRoot.CancelButton.onClick.AddListener(OnCancelButton);
        }

        private void OnConfirmButton()
        {
            // Confirm and close both complete the wait with false; only cancel completes it with
            // true.
            Hide();
            waitForOptionChanged.Complete(false);
        }

        private void OnCancelButton()
        {
            Hide();
            waitForOptionChanged.Complete(true);
        }

        private void InitTexts()
        {
            string privacyText = $"<b>{LocalisationService.GetText("popup.settings.optout.text4")}</b> {LocalisationService.GetText("popup.settings.optout.text3")}";
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.settings.optout.title");
            SceneRoot.SubtitleText.text = LocalisationService.GetText("popup.settings.optout.text1");
            SceneRoot.DescriptionText.text = LocalisationService.GetText("popup.settings.optout.text2");
            SceneRoot.FooterText.text = privacyText;
            SceneRoot.ConfirmButtonText.text = LocalisationService.GetText("popup.settings.optout.on");
            SceneRoot.CancelButtonText.text = LocalisationService.GetText("popup.settings.optout.off");
        }
    }
}
