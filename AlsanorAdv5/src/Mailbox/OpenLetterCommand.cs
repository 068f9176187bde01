/*
 * Plays the envelope-open sound right away, then as a coroutine turns off mailbox input and shows
 * the letter for the envelope's message.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox {
    public class OpenLetterCommand : ICommandAsync {
        readonly BaseEnvelopeController envelope;

        public OpenLetterCommand(BaseEnvelopeController envelope) {
            this.envelope = envelope;
        }

        [Inject] public MailboxController MailboxController { private get; set; }
        [Inject] public AudioService AudioService { private get; set; }

        /// <summary>
        /// The sound plays when Execute is called, before the returned coroutine runs; this command
        /// does not turn input back on afterwards.
        /// </summary>
        public IEnumerator Execute() {
            AudioService.PlaySFX(AudioId.mailbox_open_envelope);
            return Coroutines.Coroutines.Empty()
                             .ContinueWith(() => MailboxController.SetInputActive(false))
                             .ContinueWith(() => MailboxController.DisplayLetter(envelope.Message));
        }
    }
}
