/*
 * Badge view that adds a separate new-item icon beside the badge text.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
	public class ChallengesNotificationBadgeView : NotificationBadgeView
	{
		public Image IconNew;
	}
}
