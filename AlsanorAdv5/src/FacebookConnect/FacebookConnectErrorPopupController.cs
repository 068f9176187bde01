using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.FacebookConnect
{
    /// <summary>
    /// Tells the player that connecting to Facebook did not work. Display ends once the player has
    /// closed the popup with its OK button (or the back button).
    /// </summary>
    public class FacebookConnectErrorPopupController : PopupSceneController<FacebookConnectErrorPopupController, FacebookConnectErrorPopupRoot>
    {
        private WaitForCompletion waitForOkay;

        public IEnumerator Display()
        {
            waitForOkay = new WaitForCompletion();
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.facebook_connect_error.title");
            SceneRoot.BodyText.text = LocalisationService.GetText("popup.facebook_connect_error.body");
            SceneRoot.OkayButtonText.text = LocalisationService.GetText("popup.facebook_connect_error.button");
            AddListeners();
            return base.Display(null)
                .ContinueWith(() => waitForOkay.Await())
                .ContinueWith(() => HideAndAwait());
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.OkayButton);
        }

        protected override void OnCloseAction()
        {
            waitForOkay.Complete();
        }
    }
}
