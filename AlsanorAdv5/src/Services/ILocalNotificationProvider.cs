/*
 * Supplies a list of local notification requests when asked.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public interface ILocalNotificationProvider
    {
        List<LocalNotificationRequest> GetNotificationData();
    }
}
