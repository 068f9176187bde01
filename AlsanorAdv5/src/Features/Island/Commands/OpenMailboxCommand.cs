/*
 * Opens the mailbox popup. It first starts downloading the memory-box messages, then hides the
 * HUD, and loads the popup only after the hide completes. When the mailbox closes, the island HUD
 * is displayed again.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Features.Island.Commands {
    public class OpenMailboxCommand : ICommand {
        [Inject]
        public PopupLoader PopupLoader { set; private get; }

        [Inject]
        public HudController HudController { set; private get; }

        [Inject]
        public MailboxStateService MailboxStateService { set; private get; }

        [Inject]
        public MailboxDownloader MailboxDownloader { set; private get; }

        public void Execute() {
            var memoryBoxMessages = MailboxStateService.GetMemoryBoxMessages();
            MailboxDownloader.Download(memoryBoxMessages);
            // Chaining with ContinueWith means the popup load waits until the HUD hide has
            // finished.
            HudController.Hide(false)
                         .ContinueWith(() => PopupLoader.Load<MailboxRoot, MailboxController>(false, SetHudToDisplayOnClose))
                         .StartAndCatch();
        }

        /// <summary>
        /// Runs as the popup's init step and only registers the close callback, so it returns an
        /// empty coroutine.
        /// </summary>
        private IEnumerator SetHudToDisplayOnClose(MailboxController controller) {
            controller.SetAdditionalCloseCallback(() => HudController.Display(HudGroupType.Island));
            return Coroutines.Empty();
        }
    }
}
