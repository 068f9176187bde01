/*
 * Notification badge view that adds a check-mark image beside the inherited Text.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.ExtraChallenge
{
	public class CheckMarkBadgeView : NotificationBadgeView
	{
		public Image CheckMark;
	}
}
