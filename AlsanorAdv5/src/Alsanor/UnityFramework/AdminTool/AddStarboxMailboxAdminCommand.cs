/*
 * Builds a mailbox message state for a box grant from the JSON "type" and "amount", stamped with
 * the command name and the scheduler's current UTC time.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	public class AddStarboxMailboxAdminCommand : MailboxMessageCommand
	{
		[JsonProperty("type")]	public BoxType Type;

		[JsonProperty("amount")] public int Amount;

		protected override MailboxMessageState CreateMailboxMessageState()
		{
			var messageState= new MailboxMessageState();
			messageState.CreatedDate = Scheduler.UtcNow;
			messageState.Name = this.Name;
			messageState.Amount = this.Amount;
			messageState.BoxType = this.Type;
			return messageState;
		}
	}
}
