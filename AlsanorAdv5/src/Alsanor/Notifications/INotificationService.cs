namespace Alsanor.Notifications
{
    /// <summary>
    /// Implementations of CheckForLaunchFromNotification must assign userInfo even when returning
    /// false, because C# requires out parameters to be set.
    /// </summary>
    public interface INotificationService
    {
        void Schedule(NotificationSettings settings);
        void CancelAll();
        void ClearAll();
        void Cancel(int id);

        /// <summary>
        /// Check if the app was launched from a notification.
        /// </summary>
        bool CheckForLaunchFromNotification(out string userInfo);
    }
}
