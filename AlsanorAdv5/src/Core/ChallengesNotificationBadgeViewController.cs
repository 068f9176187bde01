/*
 * Chooses the challenges badge look from two task counts: finished tasks take priority and show
 * the icon instead of text, otherwise new tasks show a "!" text, and zero of both hides the badge.
 */
using Alsanor.UnityFramework;

namespace Alsanor.Adv5.Core
{
	public class ChallengesNotificationBadgeViewController : NotificationBadgeViewController
	{
		public void Display(int newTasks, int finishedTasks)
		{
			// Example: Display(3, 1) takes this branch, because finished tasks win over new ones.
			if (finishedTasks > 0)
			{
				view.Text.gameObject.SetActive(false);
				((ChallengesNotificationBadgeView) view).IconNew.gameObject.SetActive(true);
				Show(true);
				cachedNumber = -1;
			}
			else if (newTasks > 0)
			{
				view.Text.gameObject.SetActive(true);
				((ChallengesNotificationBadgeView) view).IconNew.gameObject.SetActive(false);
				view.Text.text = "!";
				Show(true);
				cachedNumber = -1;
			}
			else
			{
				Hide(true);
			}
		}
	}
}
