/*
 * Builds a mailbox message state that names an iso item by its JSON "id", along with the command
 * name and current UTC time. The id is not looked up here.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	public class AddIsoItemMailboxAdminCommand : MailboxMessageCommand
	{
		[JsonProperty("id")]
		string isoItemId;

		protected override MailboxMessageState CreateMailboxMessageState()
		{
			var messageState= new MailboxMessageState();
			messageState.CreatedDate = Scheduler.UtcNow;
			messageState.Name = this.Name;
			messageState.IsoItemId = isoItemId;

			return messageState;
		}
	}
}
