using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	/// <summary>
	/// Base for admin commands that deliver a letter to the mailbox: the subclass fills the
	/// message state from its arguments, and the letter is stored as an unread admin message under
	/// the command's uuid. The mailbox factory picks the letter class by the state's name.
	/// </summary>
	public abstract class MailboxMessageCommand : AdminToolCommand
	{
		[JsonIgnore]
		[Inject] public IScheduler Scheduler { protected get; set; }

		[JsonIgnore]
		[Inject] public MailboxStateService MailboxStateService { private get; set; }

		protected override void DoExecute()
		{
			var messageState = CreateMailboxMessageState();
			messageState.Id = Uuid;
			messageState.MessageType = MailboxMessageType.AdminTool;
			messageState.Unread = true;
			MailboxStateService.AddMessage(messageState);
		}

		protected abstract MailboxMessageState CreateMailboxMessageState();
	}
}
