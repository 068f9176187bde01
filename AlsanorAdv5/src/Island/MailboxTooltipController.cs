/*
 * Controls the mailbox tooltip. It responds only while unread messages exist and the mailbox
 * config is active, and its message button opens the mailbox.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class MailboxTooltipController : TooltipViewController
    {
        [Inject]
        public MailboxStateService MailboxStateService { get; set; }

        [Inject]
        public InjectionService InjectionService { get; set; }

        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        protected override void Display(IslandTooltipView view)
        {
            // A view of any other type makes the as-cast null, and AddListeners then throws.
            AddListeners(view as MailboxTooltipView);
        }

        private void AddListeners(MailboxTooltipView view)
        {
            // Removing old listeners before adding keeps repeated Display calls from opening the
            // mailbox more than once per click.
            view.MessageButton.onClick.RemoveAllListeners();
            view.MessageButton.onClick.AddListener(OnMessageButton);
        }

        private void OnMessageButton()
        {
            InjectionService.Inject(new OpenMailboxCommand()).Execute();
        }

        public override bool DoesRespond()
        {
            return MailboxStateService.HasUnreadMessages() && ConstantsConfigService.MailboxConstantsConfig.IsActive;
        }

        public override Alignment GetAlignment() { return Alignment.Top; }
        public override Vector2 Offset() { return MailboxConstants.MailboxTooltipOffset; }
    }
}
