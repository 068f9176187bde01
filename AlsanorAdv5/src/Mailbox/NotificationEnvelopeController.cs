/*
 * Colors the envelope from the notification's hex color and shows a border on white envelopes.
 * Expiry handling comes from the campaign base, and the stamp is a fixed asset from
 * MailboxConstants.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Mailbox
{
    public class NotificationEnvelopeController : CampaignEnvelopeController
    {
        public NotificationEnvelopeController(MailboxMessage message) : base(message)
        {
        }

        private readonly MaterialPropertyBlock renderData = new MaterialPropertyBlock();

        public override void Bind(MonoBehaviour view)
        {
            base.Bind(view);
            SetEnvelopeColor();
            SetEnvelopeBorder();
        }

        private void SetEnvelopeBorder()
        {
            var bgColor = message.Config.NotificationConfig.ColorHex.ToColor();
            var noColoredBgWithBorder = bgColor == Color.white;
            // The border shows only when the color equals Color.white.
            view.Border.gameObject.SetActive(noColoredBgWithBorder);
        }

        private void SetEnvelopeColor()
        {
            // Reading the block first keeps the renderer's other overrides, and a property block
            // changes this renderer without a material copy.
            view.BackgroundRenderer.GetPropertyBlock(renderData);
            renderData.SetColor("_Color", message.Config.NotificationConfig.ColorHex.ToColor());
            view.BackgroundRenderer.SetPropertyBlock(renderData);
        }

        protected override string GetStampAssetName()
        {
            return MailboxConstants.GetAlsanorAsset().AssetName;
        }
    }
}
