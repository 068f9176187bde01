/*
 * Sends a mailbox tracking event with user_action follow_link for a campaign message, then opens
 * its external link with Application.OpenURL.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class OpenCampaignMessageLinkCommand : ICommand {
        readonly MailboxCampaignMessage camapignMessage;

        public OpenCampaignMessageLinkCommand(MailboxCampaignMessage camapignMessage) {
            this.camapignMessage = camapignMessage;
        }

        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public MailboxStateService MailboxStateService { private get; set; }

        public void Execute() {
            // The event is tracked before the URL is opened.
            TrackCampaignLink(camapignMessage);
            Application.OpenURL(camapignMessage.ExternalLink);
        }

        public void TrackCampaignLink(MailboxCampaignMessage campaignMessage) {
            var parameters = campaignMessage.DefaultTrackingParameters();
            parameters.SafeAdd("user_action", "follow_link");
            // new_msgs is the inbox message count at the moment of the click.
            parameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);
            TrackingService.Track("mailbox", parameters);
        }
    }
}
