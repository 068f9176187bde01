/*
 * Refreshes the mailbox state from three sources: campaign messages when the feature switch allows
 * them, admin messages, and story progress. It then passes the resulting inbox list to the
 * downloader. Story progress is updated inside the callback given to the game state save. If the
 * inbox is not empty, a coroutine waits a quarter second and then plays the new-letter sound.
 */
using System.Collections.Generic;
using Helpshift;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class GetLatestMailboxMessagesCommand : ICommand
    {
        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public MailboxDownloader MailboxDownloader { private get; set; }
  
        [Inject]
        public IHelpshiftService HelpshiftService { private get; set; }
        
        [Inject]
        public AudioService AudioService { private get; set; }

        [Inject]
        public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

        public void Execute()
        {
            UpdateMailboxMessages();
            var newMessages = MailboxStateService.GetInboxMessages();
            MailboxDownloader.Download(newMessages);

            // The sound depends only on the inbox being non-empty, not on whether any message
            // arrived during this call.
            if (newMessages.Count > 0)
            {
                CoroutinesExtension.StartAndCatch(Coroutines.Coroutines
                    .ContinueWith(Coroutines.Coroutines.Yield(AwaitConstants.WaitQuaterSecond), () =>
                    {
                        AudioService.PlaySFX(AudioId.mailbox_new_letter_squeak_02);
                    }));
            }
        }

        private void UpdateMailboxMessages()
        {
            UpdateCampaignMessages();
            MailboxStateService.UpdateAdminMessages();
            GameStateService.Save(() => MailboxStateService.UpdateStoryProgress());
        }

        private void UpdateCampaignMessages()
        {
            if (!FeatureSwitchesConfigService.AreMailboxCampaignsActive())
            {
                return;
            }

            // On the CI environment, a player-prefs flag replaces the real Helpshift inbox with a
            // single dummy message.
            bool shouldAddDummyMessage = AppEnvironment.GetCurrent() == AppEnvironment.CI
                                         && PlayerPrefsUtil.GetBool(PlayerPrefsConstants.DummyCampaignMessageDev);

            // Campaign messages come from the Helpshift inbox unless the dummy case above applies.
            MailboxStateService.UpdateHelpshiftInboxMessages(
                shouldAddDummyMessage
                    ? new List<HelpshiftInboxMessage> {new DummyHelpshiftInboxMessage(5552)}
                    : HelpshiftService.GetAllInboxMessages());
        }
    }
}
