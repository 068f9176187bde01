/*
 * Wraps a Helpshift inbox message as a mailbox campaign message. Init must receive the inbox
 * message. It sets the expiry, a single reward from the config, the campaign id and letter text,
 * and the envelope and button texts, and it caches the seen and read flags. The first action's
 * data is the link. A link containing none of the internal link markers is external: the button
 * shows the action title, and ExternalLink substitutes the user id. Confirming marks the message
 * read and runs the link, close and resolve commands. Dismissing rejects the message and closes
 * the mailbox.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using static Alsanor.Services.SBS;
using UnityEngine;
using System.Linq;
using System.Collections;
using Helpshift;

namespace Alsanor.Adv5.Mailbox
{
    public sealed class MailboxCampaignMessage : MailboxMessage
    {
        /// <summary>
        /// Matches '#' followed by any number of digits, including none. The first match becomes
        /// the campaign id, and every match is removed from the letter text.
        /// </summary>
        private const string MessageIdPattern = "#[0-9]*";

        /// <summary>
        /// Null until Init, so HelpshiftIdentifier, Link and the asset getters must not be used
        /// before then.
        /// </summary>
        private HelpshiftInboxMessage inboxMessage;
        private string campaignId;
        /// <summary>
        /// Local copies of the flags, so the mark methods take effect at once without re-reading
        /// the inbox message.
        /// </summary>
        private bool seenStatus;
        private bool readStatus;

        [Inject]
        public IHelpshiftService HelpshiftService { private get; set; }

        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }


        public string HelpshiftIdentifier {
            get { return inboxMessage.GetIdentifier(); }
        }
        public override string Id {
            get { return campaignId; }
        }

        public string ExternalLink
        {
            get
            {
                return !HasExternalLink ? string.Empty : AddUrlParameters(Link);
            }
        }

        private bool HasExternalLink
        {
            get
            {
                // The link is internal if any internal marker occurs anywhere in it.
                return !MailboxConstants.CampaignInternalLinks.Any(internalLink => Link.Contains(internalLink));
            }
        }

        private string Link
        {
            get
            {
                return inboxMessage.GetActionData(0);
            }
        }

        public void Init(HelpshiftInboxMessage message, MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);
            inboxMessage = message;
            SetExpiryDate();
            SetRewards(config);
            SetCampaignIdAndTitle();
            EnvelopeAddressText = LocalisationService.GetText("popup.mailbox.campaign.address");
            LetterSenderText = LocalisationService.GetText("popup.mailbox.campaign.sender");
            EnvelopeTitleText = message.GetTitle();

            // Internal links show the claim text built from the single reward, so SetRewards must
            // run before this line.
            ConfirmButtonText = !HasExternalLink ? GetClaimRewardText() : message.GetActionTitle(0);
            seenStatus = message.GetSeenStatus();
            readStatus = message.GetReadStatus();
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var parameters = base.DefaultTrackingParameters();
            // MinValue means no expiry, so only real expiry dates are added, as a unix timestamp.
            if (this.ExpiryDate > DateTime.MinValue)
            {
                parameters.SafeAdd("stype", this.ExpiryDate.ToUnixTimestamp());
            }
            return parameters;
        }

        public override List<MailboxDownloaderAsset> GetDownloadableAssets()
        {
            List<MailboxDownloaderAsset> downloads = new List<MailboxDownloaderAsset>();
            // Icon and cover are loaded by file path with an empty bundle name, and both are
            // always listed.
            downloads.Add(GetIconImageAsset());
            downloads.Add(GetCoverImageAsset());
            return downloads;
        }

        public void MarkMessageAsSeen()
        {
            if (inboxMessage != null)
            {
                HelpshiftService.MarkMessageAsSeen(HelpshiftIdentifier);
            }
            // The local flag is set even when there is no inbox message to notify Helpshift about.
            seenStatus = true;
        }

        public void MarkMessageAsRead()
        {
            if (inboxMessage != null)
            {
                HelpshiftService.MarkMessageAsRead(HelpshiftIdentifier);
            }
            readStatus = true;
        }

        public bool GetSeenStatus()
        {
            return seenStatus;
        }

        public bool GetReadStatus()
        {
            return readStatus;
        }

        public MailboxDownloaderAsset GetIconImageAsset()
        {
            MailboxDownloaderAsset download = new MailboxDownloaderAsset();
            download.BundleName = string.Empty;
            download.AssetName = inboxMessage.GetIconImageFilePath();
            return download;
        }

        public MailboxDownloaderAsset  GetCoverImageAsset()
        {
            MailboxDownloaderAsset download = new MailboxDownloaderAsset();
            download.BundleName = string.Empty;
            download.AssetName = inboxMessage.GetCoverImageFilePath();
            return download;
        }

        public override string GetOptionalButtonText()
        {
            if(inboxMessage.GetCountOfActions() > 1)
            {
                var title = inboxMessage.GetActionTitle(1);
                // A literal "null" title is treated like a missing one.
                if(!title.IsNullOrEmpty() && title != "null")
                {
                    return title;
                }
            }
            return LocalisationService.GetText("popup.mailbox.campaign.button.cancel");
        }

        public override IEnumerator OnConfirmCallback(Vector3 confirmButtonPos)
        {
            return FollowLink();
        }

        public override void OnDismissCallback()
        {
            RejectCampaignMessage();
        }

        private IEnumerator FollowLink()
        {
            // The message is marked read before the commands run. Only the resolve command's
            // result is returned to the caller.
            MailboxStateService.SetMessageRead(this);
            InjectionService.Inject(new OpenCampaignMessageLinkCommand(this)).Execute();
            InjectionService.Inject(new AttemptCloseMailboxCommand(false)).Execute();
            return InjectionService.Inject(new MailboxResolveEnvelopeCommand(this)).Execute();
        }

        private void RejectCampaignMessage()
        {
            InjectionService.Inject(new RejectCampaignMessageCommand(this)).Execute();
            InjectionService.Inject(new AttemptCloseMailboxCommand(false)).Execute();
        }

        private void SetRewards(MailboxMessageConfig config)
        {
            // Exactly one entry, built from the config's reward.
            Rewards = new List<RewardController>()
            {
                RewardControllerFactory.Create(config.Reward)
            };
        }

        private void SetExpiryDate()
        {
            // No expiry maps to DateTime.MinValue, the same default MailboxMessage uses.
            ExpiryDate = !inboxMessage.HasExpiryTimestamp() ? DateTime.MinValue : DateTimeExtension.FromUnixTimestamp(inboxMessage.GetExpiryTimeStamp());
        }

        private void SetCampaignIdAndTitle()
        {
            var body = inboxMessage.GetBody();
            var regex = new Regex(MessageIdPattern);
            var match = regex.Match(body);
            if (match.Success)
            {
                // Example: the body "Hello #123 world" gives the id "#123" and the letter text
                // "Hello  world".
                campaignId = match.Value;
                
                LetterMessageText = regex.Replace(body, string.Empty);
            }
            else
            {
                // With no '#' in the body, the Helpshift identifier becomes the id and the body is
                // shown unchanged.
                campaignId = inboxMessage.GetIdentifier();
                LetterMessageText = body;
            }
        }

        private string AddUrlParameters(string url)
        {
            var context = Authentication.GetUserContext();
            string sbsId = context.user_id;
            // The user id is URL-escaped before it replaces the placeholder. A link without the
            // placeholder is returned unchanged.
            return url.Replace("[sbs_id_value]", WWW.EscapeURL(sbsId));
        }
    }
}
