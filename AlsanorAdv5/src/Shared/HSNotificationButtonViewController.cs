/*
 * Base for island buttons that show a notification badge. On Init it subscribes to the
 * notification service's new-notification event, asks for a count update and enables the button.
 * Each count received is passed to the badge display.
 */
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Shared
{
	public abstract class HSNotificationButtonViewController : NotificationIslandButtonController
	{
		protected HSNotificationButtonViewController()
		{
		}

		[Inject]
		public IHelpshiftService HelpshiftService { protected get; set; }

		public override void Init(NotificationIslandButtonView view)
		{
			base.Init(view);

			RegisterWithHelpshift();

			SetEnabled(true);
		}

		private void RegisterWithHelpshift()
		{
			HelpshiftService.OnDidReceiveNewNotification += UpdateNotificationBadge;

			// The request is made after subscribing, so a count raised in reply reaches
			// UpdateNotificationBadge.
			HelpshiftService.RequestNotificationCountUpdate();
		}

		private void UpdateNotificationBadge(int count)
		{
			notificationController.Display(count, true);
		}

		public override void Dispose()
		{
			// Unsubscribing before base.Dispose stops the service from calling back into a
			// disposed controller.
			HelpshiftService.OnDidReceiveNewNotification -= UpdateNotificationBadge;

			base.Dispose();
		}
	}
}
