/*
 * Adds an expiry label to the base envelope and takes the stamp from the campaign's icon asset.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Mailbox
{
    public class CampaignEnvelopeController : BaseEnvelopeController
    {
        public CampaignEnvelopeController(MailboxMessage message) : base(message)
        {
        }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        private readonly int thresholdToShowExpiryInDays = 5;

        public override void Bind(UnityEngine.MonoBehaviour view)
        {
            base.Bind(view);
            SetExpiryDate();
        }

        private void SetExpiryDate()
        {
            var remainingTime = message.ExpiryDate - Scheduler.UtcNow;
            // Shown only when fewer than five whole days remain and the expiry is still ahead.
            // With 4 days 23 hours left, Days is 4 and the label shows; with 5 days 1 hour left,
            // Days is 5 and it is hidden.
            view.ExpiryContainer.SetActive(remainingTime.Days < thresholdToShowExpiryInDays && message.ExpiryDate > DateTime.UtcNow);
            view.ExpiryText.text = LocalisationService.GetText("popup.mailbox.expires_in");
            view.ExpiryDate.text = LocalisationService.GetShortLocalizedTimeSpan(remainingTime);
        }

        protected override string GetStampAssetName()
        {
            // This is a direct cast, so a message that is not a MailboxCampaignMessage throws
            // here.
            var campaignMessage = (MailboxCampaignMessage) message;
            return campaignMessage.GetIconImageAsset().AssetName;
        }
    }
}
