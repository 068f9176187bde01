/*
 * Displays the café activity tab: each activation wires the club-browser button, then builds or
 * refreshes a list controller from the activity logs held by the log service.
 */
namespace Alsanor.Adv5.Cafe {
    using Clubs;
    using Core;
    using Services;
    using UnityEngine.Events;
    using Alsanor.Coroutines;

    /// <summary>
    /// Café tab listing friends' activity.
    /// </summary>
    public class ActivityLogController : CafeSubSceneController<ActivityLogController, ActivityLogRoot>
    {
        [Inject]
        public ActivityLogService ActivityLogService { private get; set; }
        private ActivityLogListController ListController;
        /// <summary>
        /// Kept in a field so the same delegate instance can later be removed; a fresh lambda on
        /// each call could not be matched by RemoveListener.
        /// </summary>
        private UnityAction OpenClubBrowserAction;

        protected override void OnActivate() {
            AddListeners();

            base.OnActivate();

            // The first activation builds the list from the logs already held. Later activations
            // fetch fresh logs first and then refresh the list.
            if(ListController == null) {
                ListController = InjectionService.Inject(new ActivityLogListController());
                ListController.InitOnce(SceneRoot, ActivityLogService.ActivityLog);
            }
            else {
                ActivityLogService.UpdateLogs().ContinueWith(() => ListController.UpdateData(ActivityLogService.ActivityLog)).StartAndCatch();
            }
        }

        protected override void AddListeners() {
            if(OpenClubBrowserAction == null) {
                OpenClubBrowserAction = () => InjectionService.Inject(new OpenClubBrowserCommand()).Execute();
            }
            // AddListeners runs on every activation, so removing first keeps repeated activations
            // from stacking duplicate handlers that would open the club browser several times per
            // click.
            SceneRoot.OpenClubBrowserButton.onClick.RemoveListener(OpenClubBrowserAction);
            SceneRoot.OpenClubBrowserButton.onClick.AddListener(OpenClubBrowserAction);
        }
    }
}
