/*
 * Builds a mailbox message state for a currency grant from the JSON fields "type" and "amount",
 * stamped with the command name and the scheduler's current UTC time.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	public class AddCurrencyMailboxAdminCommand : MailboxMessageCommand
	{
		[JsonProperty("type")] public CurrencyType Type;

		[JsonProperty("amount")] public int Amount;

		protected override MailboxMessageState CreateMailboxMessageState()
		{
			var messageState = new MailboxMessageState();
			messageState.CreatedDate = Scheduler.UtcNow;
			messageState.Name = this.Name;
			messageState.Amount = this.Amount;
			messageState.CurrencyType = this.Type;
			return messageState;
		}
	}
}
