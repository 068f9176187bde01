/*
 * An admin message with no reward: the letter and button texts come from keys built from the
 * lower-cased state name, and Rewards stays the empty list set by the base Init.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
	public class ResetJuneNameMailboxAdminMessage : MailboxAdminMessage
	{
		public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
		{
			base.Init(messageState, config);
			LetterMessageText = LocalisationService.GetText(string.Format("message.admin.{0}.text", State.Name.ToLower()));
			ConfirmButtonText = LocalisationService.GetText(string.Format("message.admin.{0}.button", State.Name.ToLower()));
		}
	}
}
