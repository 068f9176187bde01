/*
 * Fills the texts of the connect-success popup and records a tracking event with the source that
 * led here. It then returns a coroutine that shows the popup, waits for the close action and hides
 * the popup again. Display must run before OnCloseAction, because that action completes the wait
 * created here.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.FacebookConnect
{
    /// <summary>
    /// Tells the player that the game is now connected to Facebook, with the connected name.
    /// Display ends once the player has closed the popup; with the energy reward the body names
    /// the reward that follows.
    /// </summary>
    public class FacebookConnectSuccessPopupController : PopupSceneController<FacebookConnectSuccessPopupController, FacebookConnectSuccessPopupRoot>
    {
        [Inject]
        public IFacebookService FacebookService { private get; set; }

        private WaitForCompletion waitForOkay;

        public IEnumerator Display(string source, bool withEnergyReward = false)
        {
            // A new wait is created on every call, so a popup shown again does not finish at once
            // from an earlier close.
            waitForOkay = new WaitForCompletion();
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.facebook_connect_success.title");
            SceneRoot.BodyText.text = LocalisationService.GetText(withEnergyReward
                ? "popup.facebook_connect_success.body_reward"
                : "popup.facebook_connect_success.body");
            var user = FacebookService.User;
            // Without a connected user the line stays empty instead of showing a name.
            SceneRoot.ConnectedAsText.text = user != null
                ? LocalisationService.GetText("popup.social.connectedas", "fbname", user.GetFullFacebookName())
                : string.Empty;
            SceneRoot.OkayButtonText.text = LocalisationService.GetText("popup.facebook_connect_success.button");
            AddListeners();
            TrackingService.Track("facebook", new Dictionary<string, object>
            {
                {"fb_action", "success_popup"},
                {"fb_source", source}
            });
            // The steps run strictly in order: the base display, then the wait that OnCloseAction
            // completes, then the hide. The caller's coroutine ends only after the popup is
            // hidden.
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
