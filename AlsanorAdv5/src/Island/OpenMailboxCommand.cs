/*
 * Opens the mailbox popup after starting a download of the stored memory box messages. Once the
 * popup controller is ready, the HUD is hidden. When hiding finishes, a close callback is
 * registered that brings back the island HUD group.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class OpenMailboxCommand : ICommand
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }
        
        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }
        
        [Inject]
        public MailboxDownloader MailboxDownloader { private get; set; }

        public void Execute()
        {
            var messages = MailboxStateService.GetMemoryBoxMessages();
            MailboxDownloader.Download(messages);
            
            PopupLoader.Load<MailboxRoot, MailboxController>(false, controller => HudController.Hide()
                .ContinueWith(() => SetHudToDisplayOnClose(controller))).StartAndCatch();
        }

        /// <summary>
        /// Returns an empty coroutine so it can take its place in the ContinueWith chain; its only
        /// work is registering the close callback.
        /// </summary>
        private IEnumerator SetHudToDisplayOnClose(MailboxController controller)
        {
            controller.SetAdditionalCloseCallback(() => HudController.Display(HudGroupType.Island));
            
            return Coroutines.Coroutines.Empty();
        }
    }
}
