using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Base of the older island buttons (cafe, challenges), which name the island button view
    /// NotificationButtonView, and keep their badge up to date themselves, on their own schedule.
    /// </summary>
    public abstract class NotificationButtonViewController : NotificationIslandButtonController
    {
        /// <summary>
        /// The badge controller made in InitNotificationBadge; a subclass may put its own there.
        /// </summary>
        protected NotificationBadgeViewController notificationBadgeController
        {
            get { return NotificationBadgeController; }
            set { NotificationBadgeController = value; }
        }

        /// <summary>
        /// Short name of the badge controller used by CafeButtonViewController.
        /// </summary>
        protected NotificationBadgeViewController bos
        {
            get { return NotificationBadgeController; }
        }

        /// <summary>
        /// Wires the button and badge, then shows the button.
        /// </summary>
        public override void Init(NotificationIslandButtonView view)
        {
            base.Init(view);
            SetEnabled(true);
        }

        /// <summary>
        /// These buttons refresh their badge on their own schedule, so there is nothing to do on
        /// request unless a subclass overrides it.
        /// </summary>
        public override void Refresh()
        {
        }
    }
}
