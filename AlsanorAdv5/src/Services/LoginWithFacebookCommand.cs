/*
 * Runs the Facebook connect flow as an async command that yields true on success and false on any
 * failure. Execute freezes hard reloads, game state serialising and the back button, shows a
 * blocking spinner, then logs in. HandleFacebookLogin turns the login outcome and the identity
 * association result into a success or error popup. The spinner and merge popup controllers are
 * kept in fields so later steps can close them. The error path undoes the freezes and logs out,
 * while the success path ends in a hard reload of the game instead.
 */
using System.Collections;
using System.Collections.Generic;
using NLog;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FacebookConnect;
using Alsanor.Adv5.Shared;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using Alsanor.Services.Identity;

namespace Alsanor.Adv5.Services
{
    public class LoginWithFacebookCommand : IResultCommandAsync<bool>
    {
        private readonly Log Log = Log.Logger<LoginWithFacebookCommand>();

        [Inject]
        public IIdentityService IdentityService { private get; set; }

        [Inject]
        public IFacebookService FacebookService { private get; set; }

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public LifeCycleService LifeCycleService { private get; set; }

        [Inject]
        public IBackButtonService BackButtonService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// Source label sent with tracking events and passed to the success popup.
        /// </summary>
        private readonly string trackingSource;

        /// <summary>
        /// Set only when the identity service calls MergeHandler; stays null otherwise, which
        /// CloseMergeScreen checks.
        /// </summary>
        private GameStateMergePopupController mergePopupController;
        /// <summary>
        /// Assigned in Execute before login starts, so every later step that closes it runs after
        /// it exists.
        /// </summary>
        private BlockingLayerController spinner;

        public LoginWithFacebookCommand(string source)
        {
            this.trackingSource = source;
        }

        public IEnumerator<bool> Execute()
        {
            // These three are undone only in DisplayErrorPopup; on success the hard reload at the
            // end takes their place.
            LifeCycleService.DisableHardReload();
            GameStateService.StopSerialising();
            BackButtonService.Disable();

            // The spinner scene loads additively over the current one, and its controller is
            // stored before FacebookService.Login runs.
            return SceneLoader.Load<BlockingLayerController>(typeof(BlockingLayerRoot), LoadSceneMode.Additive)
                              .ContinueWith(controller => spinner = controller)
                              .ContinueWith<FacebookLoginResult>(() => FacebookService.Login())
                              .ContinueWith(result => HandleFacebookLogin(result));
        }

        private IEnumerator<bool> HandleFacebookLogin(FacebookLoginResult loginResult)
        {
            // A cancelled login goes straight to the error popup with no tracking or warning
            // report.
            if (loginResult.Type == FacebookLoginResult.ResultType.Cancelled)
            {
                return DisplayErrorPopup();
            }

            if (loginResult.Type == FacebookLoginResult.ResultType.Error)
            {
                TrackAction("login_failed");
                var reportParams = new Dictionary<string, object>();
                // The raw payload is attached to the warning so the failure details reach error
                // analytics.
                reportParams.SafeAdd("raw_result", loginResult.Payload);
                ErrorAnalyticsService.ReportWarning("fb login failed", reportParams);
                return DisplayErrorPopup();
            }

            TrackAction("login");

            // AssociationError and MergeError lead to the error popup, the merge error also
            // closing the merge popup; MergeSuccess closes the merge popup and shows success, and
            // any other result shows success directly.
            return IdentityService.AssociateWithFacebook(MergeHandler)
                                  .ContinueWith<IdentityResult, bool>(result =>
                                  {
                                      if (result == IdentityResult.AssociationError)
                                      {
                                          Log.Warn("fb association failed");
                                          return DisplayErrorPopup();
                                      }

                                      if (result == IdentityResult.MergeError)
                                      {
                                          CloseMergeScreen();
                                          Log.Warn("fb identity merge failed");
                                          return DisplayErrorPopup();
                                      }

                                      if (result == IdentityResult.MergeSuccess)
                                      {
                                          CloseMergeScreen();
                                          return DisplaySuccessPopup();
                                      }

                                      return DisplaySuccessPopup();
                                  });
        }

        /// <summary>
        /// Closes the spinner and shows the merge popup; the string yielded by controller.Init
        /// becomes this handler's result for the identity service.
        /// </summary>
        private IEnumerator<string> MergeHandler(string localUserId, string remoteUserId)
        {
            return PopupLoader.ForceLoad<GameStateMergePopupRoot, GameStateMergePopupController>(
                                  true
                              )
                              .ContinueWith(controller =>
                              {
                                  spinner.Close();
                                  this.mergePopupController = controller;
                                  return controller.Init(localUserId, remoteUserId);
                              });
        }

        private void CloseMergeScreen()
        {
            if (mergePopupController != null)
            {
                mergePopupController.Close();
            }
        }

        /// <summary>
        /// Shows the success popup, waits for its Display with the tracking source, then runs a
        /// hard reload before yielding true.
        /// </summary>
        private IEnumerator<bool> DisplaySuccessPopup()
        {
            return PopupLoader.ForceLoad<FacebookConnectSuccessPopupRoot, FacebookConnectSuccessPopupController>(
                                  true
                              )
                              .ContinueWith(controller =>
                              {
                                  spinner.Close();
                                  return controller.Display(trackingSource);
                              })
                              .ContinueWith(() => ReloadGame())
                              .ContinueWith(() => true);
        }

        private IEnumerator ReloadGame()
        {
            return InjectionService.Inject(new HardReload.HardReloadCommand()).Execute();
        }

        private IEnumerator<bool> DisplayErrorPopup()
        {
            // Reverses every freeze made in Execute and logs out of Facebook, so a failed attempt
            // leaves the player signed out and the game running as before.
            FacebookService.Logout();
            LifeCycleService.EnableHardReload();
            GameStateService.ResumeSerialising();
            BackButtonService.Enable();
            return PopupLoader.ForceLoad<FacebookConnectErrorPopupRoot, FacebookConnectErrorPopupController>(
                                  true
                              )
                              .ContinueWith(controller =>
                              {
                                  spinner.Close();
                                  return controller.Display();
                              })
                              .ContinueWith(() => false);
        }

        private void TrackAction(string fbAction)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"fb_action", fbAction},
                {"fb_source", trackingSource}
            };
            // The e1 flag is added only for logins from the title source while the tutorial is
            // still at FunnelConstants.StartStep.
            if (trackingSource == "title" && TutorialStateService.GetCurrentStep() == FunnelConstants.StartStep)
            {
                parameters.Add("e1", 1);
            }
            TrackingService.Track("facebook", parameters);
        }
    }
}
