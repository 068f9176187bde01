/*
 * Converts a fixed screen point into world space with the UI camera and lets MailboxController
 * resolve the message's envelope there and refresh the inbox.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class MailboxResolveEnvelopeCommand : ICommandAsync {
        readonly MailboxMessage message;

        public MailboxResolveEnvelopeCommand(MailboxMessage message) {
            this.message = message;
        }

        [Inject] public UICameraService UICameraService { private get; set; }
        [Inject] public MailboxController MailboxController { private get; set; }

        public IEnumerator Execute() {
            // The point is 96% across and 43% up the screen, at depth 100; on 1920x1080 that is
            // screen (1843.2, 464.4, 100) before conversion.
            var envelopeResolvePosition = UICameraService.UICamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.96f, Screen.height * 0.43f, 100f));
            return MailboxController.ResolveEnvelopeAndRefreshInbox(message, envelopeResolvePosition);
        }
    }
}
