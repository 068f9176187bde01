/*
 * View for the mailbox tooltip, exposing its message button.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class MailboxTooltipView : IslandTooltipView
    {
        public Button MessageButton;
    }
}
