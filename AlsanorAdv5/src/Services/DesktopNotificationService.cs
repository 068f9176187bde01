using System.Collections.Generic;
using Alsanor.Notifications;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The device's local notifications where the system shows none (desktop and editor): the
    /// scheduled notifications are kept and logged, and the game is never launched from one.
    /// </summary>
    public class DesktopNotificationService : INotificationService
    {
        readonly NLog.Log Log = NLog.Log.Logger<DesktopNotificationService>();

        readonly List<NotificationSettings> scheduled = new List<NotificationSettings>();

        public void Schedule(NotificationSettings settings)
        {
            scheduled.RemoveAll(notification => notification.Id == settings.Id);
            scheduled.Add(settings);
            Log.Info("notification {0} at {1:u}: {2}", settings.Id, settings.FireDate, settings.Message);
        }

        public void CancelAll()
        {
            scheduled.Clear();
        }

        /// <summary>
        /// Clears the notifications already shown; none are shown here.
        /// </summary>
        public void ClearAll()
        {
        }

        public void Cancel(int id)
        {
            scheduled.RemoveAll(notification => notification.Id == id);
        }

        public bool CheckForLaunchFromNotification(out string userInfo)
        {
            userInfo = null;
            return false;
        }
    }
}
