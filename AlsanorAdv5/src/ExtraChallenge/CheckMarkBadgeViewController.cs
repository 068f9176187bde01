/*
 * Switches the badge between check mark and text: each method hides one of Text and CheckMark,
 * shows the other, then shows the badge through a base-class call.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.ExtraChallenge
{
	public class CheckMarkBadgeViewController : NotificationBadgeViewController
	{
		private CheckMarkBadgeView view => badgeView as CheckMarkBadgeView;

		public void DisplayCheckMark()
		{
			view.Text.gameObject.SetActive(false);
			view.CheckMark.gameObject.SetActive(true);
			Show(true);
		}

		public void DisplayExclamationMark()
		{
			view.Text.gameObject.SetActive(true);
			view.CheckMark.gameObject.SetActive(false);
			DisplayNotification(true);
		}
	}
}
