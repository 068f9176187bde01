/*
 * Checks and debug output for Helpshift inbox messages. IsValid decides whether a message has the
 * content the inbox needs. IsDownloaded reports whether both its images have file paths. Log
 * writes every field through NLog at Info level.
 */
using System.Text;
using Helpshift;
using NLog;
using static Alsanor.Adv5.Core.StringExtension;
using static Helpshift.HelpshiftInboxMessageActionType;
using Log = NLog.Log;
namespace Alsanor.Adv5.Core {
    public static class HelpshiftInboxMessageExtension {
        public static bool IsValid(this HelpshiftInboxMessage helpshiftInboxMessage) {
            var hasTitle = !helpshiftInboxMessage.GetTitle().IsNullOrEmpty();
            var hasBody = !helpshiftInboxMessage.GetBody().IsNullOrEmpty();
            // Only the first action, index 0, is checked. A message is valid only when that action
            // opens a deep link with non-empty data and the message also has a non-empty title and
            // body.
            var actionTypeIsDeepLink = helpshiftInboxMessage.GetActionType(0) == OPEN_DEEP_LINK;
            var actionDataIsDeepLink = !helpshiftInboxMessage.GetActionData(0).IsNullOrEmpty();

            var valid = hasTitle && hasBody && actionTypeIsDeepLink && actionDataIsDeepLink;
            return valid;
        }

        public static bool IsDownloaded(this HelpshiftInboxMessage helpshiftInboxMessage) {
            // The path can come back as the literal text "null", which is handled the same way as
            // a missing path.
            var hasIcon = !helpshiftInboxMessage.GetIconImageFilePath().IsNullOrEmpty() 
                          && helpshiftInboxMessage.GetIconImageFilePath() != "null";
            
            var hasCover = !helpshiftInboxMessage.GetCoverImageFilePath().IsNullOrEmpty() 
                          && helpshiftInboxMessage.GetCoverImageFilePath() != "null";

            // Icon and cover must both be present; a message with only one of them does not count
            // as downloaded.
            if(!hasCover || !hasIcon) {
                return false;
            }
            return true;
        }

        public static void Log(this HelpshiftInboxMessage message) {
            Log log = NLog.Log.Logger<HelpshiftInboxMessage>();
            StringBuilder sb = new StringBuilder();            
            sb.AppendLine("campaign title - " + message.GetTitle());
            sb.AppendLine("action count - " + message.GetCountOfActions());
            // Each action adds three lines to the dump: its title, its data and its type.
            for (int actionIter = 0 ; actionIter <  message.GetCountOfActions() ; actionIter ++) {
                sb.AppendLine("action title - " + message.GetActionTitle(actionIter));
                sb.AppendLine("action data - " + message.GetActionData(actionIter)); 
                sb.AppendLine("action data - " + message.GetActionType(actionIter));
            }
            sb.AppendLine("body - " + message.GetBody());
            sb.AppendLine("icon - " + message.GetIconImageFilePath());
            sb.AppendLine("cover - " + message.GetCoverImageFilePath());
            sb.AppendLine("created - " + message.GetCreatedAt());
            sb.AppendLine("expiry - " + message.GetExpiryTimeStamp());
            sb.AppendLine("identifier - " + message.GetIdentifier());
            sb.AppendLine("read - " + message.GetReadStatus());
            sb.AppendLine("seen - " + message.GetSeenStatus());
            log.Info(sb.ToString());
        }
    }
}
