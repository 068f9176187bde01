/*
 * Builds a mailbox message state that names a store product by its JSON "id", along with the
 * command name and the scheduler's current UTC time. The id is not checked here.
 */
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	public class AddStoreProductMailboxAdminCommand : MailboxMessageCommand
	{
		[JsonProperty("id")] public string StoreProductId;

		protected override MailboxMessageState CreateMailboxMessageState()
		{
			var messageState = new MailboxMessageState();
			messageState.Name = this.Name;
			messageState.CreatedDate = Scheduler.UtcNow;
			messageState.StoreProductId = StoreProductId;

			return messageState;
		}
	}
}
