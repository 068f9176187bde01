/*
 * Feeds the activity log scroll list. It inserts a date separator row before each run of messages
 * from the same day and drops messages whose sender is not found among social friends. Each row's
 * content type picks its cell controller.
 */
namespace Alsanor.Adv5.Cafe {

    using System;
    using System.Collections.Generic;
    using Core;
    using MessageQueue;
    using Services;

    public class ActivityLogListController : ScrollRectController<Message<LogEntry>, ActivityLogMessageViewController, ActivityLogMessageView>
    {
        [Inject]
        public IScheduler Scheduler
        {
            private get;
            set;
        }

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        /// <summary>
        /// Each template is keyed by its controller type, matching the types returned by
        /// GetCellViewControllerType.
        /// </summary>
        public void InitOnce(ActivityLogRoot activityLogRoot, List<Message<LogEntry>> data) {
            var viewMap = new Dictionary<Type, ActivityLogMessageView>
                {
                    {typeof(ActivityLogSeparatorViewController), activityLogRoot.ActivityLogSeparatorViewTemplate},
                    {typeof(DrinkFinishedMessageViewController), activityLogRoot.DrinkFinishedMessageViewTemplate},
                    {typeof(PlayerMessageViewController), activityLogRoot.PlayerMessageViewTemplate}
                };

            Init(activityLogRoot.ScrollRect, viewMap);
            UpdateData(data);
        }

       /// <summary>
       /// Drink-finished and season-complete entries get their own cells. Any other content,
       /// including the separators built in UpdateData, becomes a separator.
       /// </summary>
       protected override Type GetCellViewControllerType(Message<LogEntry> cellData, int index) {
            if(cellData.Content is DrinkFinishedLogEntry) {
                return typeof(DrinkFinishedMessageViewController);
            } 
            else if(cellData.Content is SeasonCompleteLogEntry) {
                return typeof(PlayerMessageViewController);
            }
            else {
                return typeof(ActivityLogSeparatorViewController);
            }
        }

        public override void UpdateData(List<Message<LogEntry>> data)
        {
            List<Message<LogEntry>> sortedDataList = new List<Message<LogEntry>>();
            DateTime today = Scheduler.UtcNow.Date;

            // Starts at int.MaxValue so that the first kept message gets a separator.
            int days = int.MaxValue;
            foreach(var entry in data) {
                if(SocialFriendsService.GetUserBySbsUserId(entry.SenderUserId) == null) {
                    continue;
                }

                // Uses the content's displayed date, or the message timestamp when content is
                // null. Both are cut to dates, so the difference is whole days.
                DateTime messageDT = entry.Content != null ? entry.Content.DisplayedDate.Date : entry.DateTimeFromTimestamp().Date;
                int elapsedDays = (int)(today - messageDT).TotalDays;
                // A separator is added whenever the day count changes, so input is expected in day
                // order. With today the 10th and messages from the 10th, 10th and 8th, the output
                // is separator, two messages, separator, message.
                if(elapsedDays != days) {
                    var time = today - TimeSpan.FromDays(elapsedDays);
                    sortedDataList.Add(new Message<LogEntry>{ Content = new LogEntry{ DisplayedDate = time }});
                    days = elapsedDays;
                }
                sortedDataList.Add(entry);
            }

            base.UpdateData(sortedDataList);
        }
    }
}
