/*
 * Tooltip view exposing the message button that opens the mailbox.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island.Mailbox {
    public class MailboxTooltipView : IslandTooltipView {
        public Button MessageButton;
    }
}
