/*
 * Handles a rejected campaign message by sending only a mailbox tracking event with user_action
 * reject_link and the current inbox count; it changes no mailbox state.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class RejectCampaignMessageCommand : ICommand {
        readonly MailboxCampaignMessage campaignMessage;

        public RejectCampaignMessageCommand(MailboxCampaignMessage message) {
            this.campaignMessage = message;
        }

        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public MailboxStateService MailboxStateService { private get; set; }

        public void Execute() {
            TrackCampaignReject(campaignMessage);
        }

        /// <summary>
        /// Same parameters as the follow_link event in OpenCampaignMessageLinkCommand except for
        /// the user_action value.
        /// </summary>
        public void TrackCampaignReject(MailboxCampaignMessage campaignMessage) {
            var parameters = campaignMessage.DefaultTrackingParameters();
            parameters.SafeAdd("user_action", "reject_link");
            parameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);
            TrackingService.Track("mailbox", parameters);
        }
    }
}
