/*
 * Reuses the mailbox tooltip view, whose message button the daily bonus controller binds.
 */
namespace Alsanor.Adv5.Island {
    public class DailyLoginBonusTooltipView : MailboxTooltipView {
    }
}
