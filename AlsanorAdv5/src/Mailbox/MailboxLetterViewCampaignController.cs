/*
 * Shows campaign messages in the campaign letter, loads the campaign's cover image into the
 * attachment slot, and marks the message read once it is displayed.
 */
using System;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewCampaignController : MailboxLetterViewGenericController
    {
        public override void Init(MailboxLetterView view)
        {
            // Uses the campaign letter root instead of the attachment root that the base class
            // picks.
            this.view = view.campaignLetter;

            this.view.gameObject.SetActive(false);
            Hide();
        }

        [Inject]
        public MailboxDownloader MailboxDownloader { private get; set; }


        public override void SetMessage(MailboxMessage message)
        {
            // Messages that are not campaign messages skip the cover swap but still get the base
            // texts.
            var campaignMessage = message as MailboxCampaignMessage;
            if (campaignMessage != null)
            {
                MailboxDownloader.SwapImage(view.AttachmentView.AttachmentImage,
                    campaignMessage.GetCoverImageAsset().AssetName);
            }

            base.SetMessage(message);
        }

        public override void Display()
        {
            base.Display();

            var campaignMessage = message as MailboxCampaignMessage;
            // Marks the message read only on Display, so a message that is set but never shown
            // stays unread.
            campaignMessage?.MarkMessageAsRead();
        }

        public override bool CanDisplay(MailboxMessageConfig config)
        {
            return config.Type == MailboxMessageType.Campaign;
        }
    }
}
