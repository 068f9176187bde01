/*
 * Shows a purchase-failed popup with localized title, body and button texts, taken from the keys
 * given to Init. The button and the base close action both just hide it.
 */
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using System.Collections;

namespace Alsanor.Adv5.PurchaseFailed
{
    public class PurchaseFailedPopupController : PopupSceneController<PurchaseFailedPopupController, PurchaseFailedPopupRoot>
    {
        /// <summary>
        /// Texts are set before base.Init. Display gets no origin.
        /// </summary>
        public IEnumerator Init(string titleKey, string messageKey)
        {
            InitTexts(titleKey, messageKey);

            return base.Init().
                ContinueWith(() => Display(null)).
                ContinueWith(AddListeners);
        }

        protected override void AddListeners()
        {
            SceneRoot.Button.onClick.AddListener(OnButton);
            base.AddListeners();
        }

        protected override void OnCloseAction()
        {
            Hide();
        }

        private void InitTexts(string titleKey, string messageKey)
        {
            // A null or empty titleKey leaves the title empty. The message key is always looked
            // up.
            SceneRoot.TitleText.text = !string.IsNullOrEmpty(titleKey) ? LocalisationService.GetText(titleKey) : string.Empty;
            SceneRoot.BodyText.text = LocalisationService.GetText(messageKey);
            SceneRoot.ButtonText.text = LocalisationService.GetText("popup.purchase_failed.button");
        }

        private void OnButton()
        {
            OnCloseAction();
        }
    }
}
