/*
 * Coroutine command that pulls the latest club notifications from the message queue and records
 * each one in the mailbox state. Execute returns the queue read as its IEnumerator, so the caller
 * has to run it. The mailbox updates happen in a continuation on that read, all inside one
 * GameStateService.Save call.
 */
namespace Alsanor.Adv5.Services
{
	using Alsanor.Foundation.Json;
	using Alsanor.Coroutines;
	using Alsanor.MessageQueue;
	using UnityEngine;
	using UnityEngine.Purchasing;

	using System.Collections;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Alsanor.Adv5.Mailbox;
	using Alsanor.Adv5.Core;

	public class ClubNotificationMessageExecutionCommand : ICommandAsync
	{
		[Inject]
		public IGameStateService GameStateService { private get; set; }

		[Inject]
		public MessageQueueService MessageQueueService { private get; set; }

		[Inject]
		public MailboxStateService MailboxStateService { private get; set; }

		public IEnumerator Execute()
		{
			return LoadAndAddClubMessages();
		}

		private IEnumerator LoadAndAddClubMessages()
		{
			// Reads from the queue named club_notifications, and the continuation receives the
			// array of messages. For an empty array it still calls Save but adds nothing.
			return MessageQueueService.ReadLatest<ClubNotificationMessageContent>("club_notifications").ContinueWith<Message<ClubNotificationMessageContent>[]>(messages => {
				GameStateService.Save(() => {
					foreach (var message in messages) {
						// Arguments go in the order type, club id, club name, sender, which is not
						// the field order of the content class.
						MailboxStateService.AddClubMessage(message.Content.MessageType, message.Content.ClubId, message.Content.ClubName, message.Content.SenderName);
					}
				});
			});
		}
	}
}
