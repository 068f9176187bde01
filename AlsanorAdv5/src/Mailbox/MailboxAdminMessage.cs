/*
 * Base for admin-sent mailbox messages. Init fills the envelope title, address and sender from
 * localisation keys built from the lower-cased state name, and CreateReward wraps a single reward
 * config in a one-element list. Subclasses call base Init first, then set their rewards, letter
 * text and button text.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
	public abstract class MailboxAdminMessage : MailboxAttachmentMessage
	{
	    public override string Id
	    {
	        // Example: a state id of "AbC" gives "abc".
	        get { return State.Id.ToLower(); }
	    }

	    public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
		{
            base.Init(messageState, config);
			EnvelopeTitleText = LocalisationService.GetText(string.Format("message.admin.{0}.title", State.Name.ToLower()));
			EnvelopeAddressText = LocalisationService.GetText(string.Format("message.admin.{0}.address", State.Name.ToLower()));
            LetterSenderText = LocalisationService.GetText(string.Format("message.admin.{0}.sender", State.Name.ToLower())); 
		}

		protected List<RewardController> CreateReward(RewardType type, string id, int amount)
		{
		    var config = new RewardConfig() {Type = type, Id = id, Amount = amount};
			// The list capacity of 1 matches the single controller it holds.
			return new List<RewardController>(1) { RewardControllerFactory.Create(config) };
		}
	}
}
