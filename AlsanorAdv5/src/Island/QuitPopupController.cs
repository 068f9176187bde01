/*
 * Init fills the popup's texts from localisation, resets the confirm button, loading text and
 * closing lock, wires the buttons and displays the popup. OnConfirm then locks the popup and runs
 * the save-and-quit command, and RemoveListeners detaches the confirm handler on teardown.
 */
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Asks whether to leave the game. Cancel, close and the background close the popup; confirm
    /// shows the loading text, locks the popup and quits once the game state is saved.
    /// </summary>
    public class QuitPopupController : PopupSceneController<QuitPopupController, QuitPopupRoot>
    {
        public IEnumerator Init()
        {
            SceneRoot.Title.text = LocalisationService.GetText("popup.quit.title");
            SceneRoot.Body.text = LocalisationService.GetText("popup.quit.body");
            SceneRoot.CancelButtonText.text = LocalisationService.GetText("popup.quit.cancel_button");
            SceneRoot.ConfirmButtonText.text = LocalisationService.GetText("popup.quit.confirm_button");
            // Each Init undoes what an earlier OnConfirm may have left, showing the confirm button
            // enabled and the loading text hidden.
            SceneRoot.LoadingIndicator.gameObject.SetActive(false);
            SceneRoot.ConfirmButton.interactable = true;
            SetCanClosePopup(true);

            AddListeners(new[] { SceneRoot.CloseButton, SceneRoot.CancelButton });
            SceneRoot.ConfirmButton.onClick.AddListener(OnConfirm);
            AddListeners(SceneRoot.BlockingBackground);
            return Display();
        }

        protected override void RemoveListeners()
        {
            // OnConfirm was attached directly to onClick rather than through AddListeners, so it
            // is detached here.
            SceneRoot.ConfirmButton.onClick.RemoveListener(OnConfirm);
            base.RemoveListeners();
        }

        private void OnConfirm()
        {
            // Locking closing and the button before starting the save keeps a second tap or a
            // close from interrupting it.
            SetCanClosePopup(false);
            SceneRoot.ConfirmButton.interactable = false;
            SceneRoot.LoadingIndicator.text = LocalisationService.GetText("popup.quit.saving");
            SceneRoot.LoadingIndicator.gameObject.SetActive(true);
            InjectionService.Inject(new SaveAndQuitGameCommand()).Execute();
        }
    }
}
