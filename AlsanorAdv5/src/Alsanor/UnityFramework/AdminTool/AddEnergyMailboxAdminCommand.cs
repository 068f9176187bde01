/*
 * Builds a mailbox message state that carries only the JSON "amount", the command name and the
 * scheduler's current UTC time, with no currency or box type set.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	public class AddEnergyMailboxAdminCommand : MailboxMessageCommand
	{
		[JsonProperty("amount")] public int Amount;

		protected override MailboxMessageState CreateMailboxMessageState()
		{
			var messageState= new MailboxMessageState();
			messageState.CreatedDate = Scheduler.UtcNow;
			messageState.Name = this.Name;
			messageState.Amount = this.Amount;

			return messageState;
		}
	}
}
