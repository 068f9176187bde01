/*
 * Inside one game-state save, pulls admin messages, story progress and notification messages into
 * MailboxStateService. After FetchClubMessages completes, it asks MailboxDownloader to fetch the
 * assets of every inbox message.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox {
    //checks for new messages that need to be downloaded or should be displayed before the player sees them
    public class FetchMailCommand : ICommand {
        [Inject] public MailboxStateService MailboxStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public MailboxDownloader MailboxDownloader { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        public void Execute() {
            GameStateService.Save(() => {
                MailboxStateService.FetchAdminMessages();
                MailboxStateService.FetchAndUpdateStoryProgress();
                MailboxStateService.FetchAndUpdateNotificationMessages();
            });

            // StartAndCatch starts the chain without waiting for it, so Execute returns before the
            // downloads begin.
            FetchClubMessages()
               .ContinueWith(() => {
                   var inboxMessages = MailboxStateService.GetInboxMessages();
                   MailboxDownloader.Download(inboxMessages);
               })
               .StartAndCatch();
        }

        /// <summary>
        /// Returns an empty coroutine, so the download step follows at once.
        /// </summary>
        IEnumerator FetchClubMessages() {
            return Coroutines.Coroutines.Empty();
        }
    }
}
