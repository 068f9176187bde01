/*
 * Admin messages use the campaign envelope behaviour and differ only in the stamp asset, which
 * comes from MailboxConstants.GetAlsanorAsset().
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Mailbox {
    public class AdminEnvelopeController : CampaignEnvelopeController {
        public AdminEnvelopeController(MailboxMessage message) : base(message) {
        }

        protected override string GetStampAssetName() {
            return MailboxConstants.GetAlsanorAsset().AssetName;
        }
    }
}
