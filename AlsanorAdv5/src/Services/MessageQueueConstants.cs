/*
 * Message queue names as string constants, so code using a queue refers to one spelling. The
 * values are snake_case and don't always match the constant name; for example, TestQueue is
 * "pubsub_test".
 */
namespace Alsanor.Adv5.Services
{
    public static class MessageQueueConstants
    {
        public const string VisitFriendsQueue = "visit_friends";
        public const string TestQueue = "pubsub_test";
        public const string ReportUserQueue = "report_user";
        public const string DrinksQueue = "drinks";
        public const string HeartsQueue = "hearts";
        public const string ActivityLogQueue = "activity_log";
        public const string ClubNotificationsQueue = "club_notifications";
    }
}
