/*
 * Fills a separator row of the activity log with a day label for its entry's displayed date:
 * today, yesterday, or a whole number of days; the separator view adds nothing to its base view.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
	public class ActivityLogSeparatorView : ActivityLogMessageView
	{
	}

	public class ActivityLogSeparatorViewController : ActivityLogMessageViewController
	{
		public override void Update(MessageQueue.Message<LogEntry> data, int index)
		{
			// An entry with no content returns early and leaves the label text as it was.
			if (data.Content == null)
			{
				return;
			}
			
			// Days are measured from UTC now back to DisplayedDate; 1.5 days reads "yesterday",
			// 3.9 days reads "3".
			double daysPassed = (Scheduler.UtcNow - data.Content.DisplayedDate).TotalDays;

			if (daysPassed < 1)
			{
				View.Time.text = LocalisationService.GetText("activity_log.separator.today");
			}
			else if (daysPassed < 2)
			{
				View.Time.text = LocalisationService.GetText("activity_log.separator.yesterday");
			}
			else
			{
				// Flooring makes every value from 2.0 up to just under 3.0 read 2; a displayed
				// date in the future gives a negative count and reads today.
				View.Time.text = LocalisationService.GetText("activity_log.separator.generic", "amount", Mathf.FloorToInt((float) daysPassed).ToString());
			}
		}
	}
}
