/*
 * Rules for when a mailbox message counts as expired. One rule uses its configured lifetime in
 * days. The other covers notifications about a shrub that is no longer visible in the shop.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Services
{
    public static class MailboxMessageStateExtension
    {
#region MailboxMessageState
        public static bool HasExpired(this MailboxMessageState msgState, MailboxMessageConfig msgConfig, IScheduler scheduler)
        {
            // With ExpirationDays 0 or less a message never expires. With 7, it expires only once
            // the current time is strictly later than the created date plus 7 days.
            return msgConfig.ExpirationDays > 0 && msgState.CreatedDate.AddDays(msgConfig.ExpirationDays) < scheduler.UtcNow;
        }

        public static bool IsNewShrubNotification(this MailboxMessageState msgState)
        {
            return msgState.Name == "NewShrub";

        }

        public static bool IsExpiredShrubNotification(this MailboxMessageState msgState, IsoItemConfigService configService, IScheduler scheduler)
        {
            if (!msgState.IsNewShrubNotification())
            {
                return false;
            }

            // The message Id is used as the iso item config key. A missing config, or one without
            // a shrub, gives false.
            var isoConfig = configService.GetConfig(msgState.Id);
            return isoConfig.HasValue && isoConfig.Value.Shrub.IsNotNull() && !isoConfig.Value.Shrub.IsVisibleInShop(scheduler);
        }
#endregion
    }
}
