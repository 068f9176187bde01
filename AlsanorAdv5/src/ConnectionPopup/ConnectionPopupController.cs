using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.ConnectionPopup
{
    /// <summary>
    /// Tells the player that a download failed and asks whether to try again: the popup stays up
    /// until the retry (true) or the cancel button (false) is tapped, then hides. The retry lets
    /// the failed downloads be tried again.
    /// </summary>
    public class ConnectionPopupController : PopupSceneController<ConnectionPopupController, ConnectionPopupRoot>
    {
        private WaitForCompletion<bool> waitForChoice;

        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

        public IEnumerator<bool> InitAndAwaitRetry()
        {
            waitForChoice = new WaitForCompletion<bool>();
            SceneRoot.Title.text = LocalisationService.GetText("popup.connection.title");
            SceneRoot.Body.text = LocalisationService.GetText("popup.connection.body");
            SceneRoot.ButtonRetryText.text = LocalisationService.GetText("popup.connection.retry");
            SceneRoot.ButtonCancelText.text = LocalisationService.GetText("popup.connection.cancel");
            AddListeners();
            return Display()
                .ContinueWith(() => waitForChoice.Await())
                .ContinueWith(retry => HideAndAwait().ContinueWith(() => retry));
        }

        protected override void AddListeners()
        {
            SceneRoot.ButtonRetry.onClick.AddListener(OnRetry);
            SceneRoot.ButtonCancel.onClick.AddListener(OnCloseAction);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.ButtonRetry.onClick.RemoveListener(OnRetry);
            SceneRoot.ButtonCancel.onClick.RemoveListener(OnCloseAction);
            base.RemoveListeners();
        }

        private void OnRetry()
        {
            AssetBundleService.PrepareToRetryFailedDownloads();
            waitForChoice.Complete(true);
        }

        /// <summary>
        /// Cancel and the back button decline the retry.
        /// </summary>
        protected override void OnCloseAction()
        {
            waitForChoice.Complete(false);
        }
    }
}
