/*
 * Handles notifications that name a custom attachment image. It reuses the attachment letter flow
 * on the campaign letter root but replaces the attachment step with a swap to that image.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewGenericCustomImageController : MailboxLetterViewGenericAttachmentController
    {
        [Inject]
        public MailboxDownloader MailboxDownloader { private get; set; }
        
        public override void Init(MailboxLetterView view)
        {
            this.view = view.campaignLetter;
            this.view.gameObject.SetActive(false);
            Hide();
        }

        public override bool CanDisplay(MailboxMessageConfig config)
        {
            // Within notifications, this is the exact complement of the attachment controller's
            // CanDisplay.
            return config.Type == MailboxMessageType.Notification 
                   && !config.NotificationConfig.CustomAttachmentImage.IsNullOrEmpty();
        }

        protected override void InitAttachment(MailboxAttachmentMessage msg)
        {
            var customImageAsset = msg.GetCustomImageAsset();
            // When no asset resolves, the slot keeps whatever image it already had.
            if (customImageAsset.HasValue)
            {
                MailboxDownloader.SwapImage(view.AttachmentView.AttachmentImage,
                    msg.GetCustomImageAsset().Value.AssetName);
            }
        }
    }
}
