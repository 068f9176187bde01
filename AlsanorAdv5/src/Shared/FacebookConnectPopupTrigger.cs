/*
 * Reminds a player who is not logged in to Facebook to connect, once they are past the tutorial
 * and the Facebook state says a reminder is due. Triggering adds an error breadcrumb and loads the
 * connect popup. The popup's init callback records the reminder in saved state, hides the HUD and
 * passes a callback that shows the HUD again.
 */
using Alsanor.Coroutines;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FacebookConnect;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    public class FacebookConnectPopupTrigger : IFeatureTrigger
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public IFacebookService FacebookService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public SocialStateService SocialStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        [Inject] public HudController HudController { private get; set; }

        public bool CanTrigger()
        {
            var isLoggedIn = FacebookService.IsLoggedIn();
            // Being at the season unlock step counts as having finished the tutorial.
            var hasNotFinishedTutorial = TutorialStateService.IsInTutorial() && TutorialStateService.GetCurrentStep() != FunnelConstants.UnlockSeasonStep;
            var shouldRemindFacebookConnect = SocialStateService.FacebookStateService.ShouldRemindFacebookConnect();

            // Returns false when the player is logged in or still in the tutorial; otherwise it
            // returns the reminder check.
            return isLoggedIn || hasNotFinishedTutorial ? false : shouldRemindFacebookConnect;
        }

        public void Trigger()
        {
            ErrorAnalyticsService.AddBreadcrumb("trigger fb connect popup");

            PopupLoader.Load<FacebookConnectPopupRoot, FacebookConnectPopupController>( true, InitFacebookConnectPopup).StartAndCatch();
        }

        private IEnumerator InitFacebookConnectPopup(FacebookConnectPopupController controller)
        {
            // The reminder is recorded through a game state save before the popup is initialised.
            GameStateService.Save(SocialStateService.FacebookStateService.SetFacebookConnectReminder);
            HudController.Hide(false);
            // The HUD hidden above is shown again by the callback passed to Init.
            return controller.Init("reminder_popup", () => HudController.Display());
        }
    }
}
