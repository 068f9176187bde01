/*
 * Plays the new-letter sound effect after a quarter-second wait, when the mailbox is active in the
 * constants config and there are unread messages.
 */
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
    public class MailboxNotificationTrigger : IFeatureTrigger
    {
        [Inject] public MailboxStateService MailboxStateService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public AudioService AudioService { private get; set; }

        public bool CanTrigger()
        {
            return ConstantsConfigService.MailboxConstantsConfig.IsActive && MailboxStateService.HasUnreadMessages();
        }

        public void Trigger()
        {
            // ContinueWith plays the sound only after the yield finishes, and StartAndCatch starts
            // the chain.
            Coroutines
                .Coroutines
                .ContinueWith(Coroutines.Coroutines.Yield(AwaitConstants.WaitQuaterSecond), () => AudioService.PlaySFX(AudioId.mailbox_new_letter_squeak_02))
                .StartAndCatch();
        }
    }
}
