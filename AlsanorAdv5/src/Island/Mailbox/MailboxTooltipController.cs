/*
 * Mailbox tooltip controller. It responds only while there are unread messages and the mailbox
 * constants config is active. It uses top alignment with a fixed mailbox offset. On display, it
 * wires the tooltip's message button so that a click injects and executes a new open-mailbox
 * command.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island.Mailbox {
    public class MailboxTooltipController : TooltipViewController {
        [Inject]
        public MailboxStateService MailboxStateService { get; set; }
        [Inject]
        public InjectionService InjectionService { get; set; }
        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        protected override void Display(IslandTooltipView view) {
            AddListeners(view as MailboxTooltipView);
        }

        void AddListeners(MailboxTooltipView view) {
            // Clearing first stops repeated Display calls from stacking handlers, so one click
            // runs the command only once.
            view.MessageButton.onClick.RemoveAllListeners();
            view.MessageButton.onClick.AddListener(OnMessageButton);
        }

        void OnMessageButton() {
            InjectionService.Inject(new Features.Island.Commands.OpenMailboxCommand()).Execute();
        }

        public override bool DoesRespond() {
            return MailboxStateService.HasUnreadMessages() &&
                   ConstantsConfigService.MailboxConstantsConfig.IsActive;
        }

        public override Alignment GetAlignment() {
            return Alignment.Top;
        }

        public override Vector2 Offset() {
            return MailboxConstants.MailboxTooltipOffset;
        }
    }
}
