/*
 * Creates and initialises every kind of mailbox message, running each new instance through
 * InjectionService before calling Init so that Init can use the injected services. Admin messages
 * are chosen by exact, case-sensitive state name. An unknown name logs a warning and yields a
 * plain MailboxMessage of Unsupported type. Notification states become new-shrub messages when the
 * state says so. Club notifications get their club and sender fields before Init, and campaign
 * messages take their creation date from the Helpshift message.
 */
using NLog;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Helpshift;

namespace Alsanor.Adv5.Mailbox
{
	public class MailboxMessageFactory
	{
		private readonly Log Log = Log.Logger<MailboxMessageFactory>();

		[Inject]
		public InjectionService InjectionService { private get; set; }

		public MailboxMessage CreateStoryMessage(MailboxMessageState state, MailboxMessageConfig config)
		{
            MailboxMessage storyMessage = InjectionService.Inject(new MailboxStoryMessage());
			storyMessage.Init(state, config);
			return storyMessage;
		}

		public MailboxCampaignMessage CreateCampaignMessage(MailboxMessageConfig config, OptionalResult<HelpshiftInboxMessage> helpshiftMessage)
		{
			// Reads helpshiftMessage.Value without checking HasValue, so callers must pass a
			// message that is present.
			var state = new MailboxMessageState()
			{
				CreatedDate = helpshiftMessage.Value.GetCreatedAt().FromUnixTimestamp()
			};
			MailboxCampaignMessage campaignMessage = InjectionService.Inject(new MailboxCampaignMessage());
			campaignMessage.Init(helpshiftMessage.Value, state, config);
			return campaignMessage;
		}

		public MailboxMessage CreateAdminMessage(MailboxMessageState state, MailboxMessageConfig config)
		{
			MailboxMessage adminMessage;
            // Names must match exactly. For example, "addstarboxmailbox" in lower case falls to
            // the default branch.
            switch (state.Name)
            {
                case "AddCurrencyMailbox":
                    adminMessage = InjectionService.Inject(new AddCurrencyMailboxAdminMessage());
					break;
				case "AddEnergyMailbox":
                    adminMessage = InjectionService.Inject(new AddEnergyMailboxAdminMessage());
					break;
				case "AddIsoItemMailbox":
                    adminMessage = InjectionService.Inject(new AddIsoItemMailboxAdminMessage());
					break;
				case "AddStarboxMailbox":
					adminMessage = InjectionService.Inject(new AddStarboxMailboxAdminMessage());
					break;
				case "AddStarboostMailbox":
                    adminMessage = InjectionService.Inject(new AddStarboostMailboxAdminMessage());
					break;
				case "AddStoreProductMailbox":
					adminMessage = InjectionService.Inject(new AddStoreProductMailboxAdminMessage());
                    break;
				case "ResetJuneName":
					adminMessage = InjectionService.Inject(new ResetJuneNameMailboxAdminMessage());
					break;
				default:
					// Returns at once and skips the Init below, because the unsupported message is
					// already initialised.
					return CreateUnsupportedMessage(state.Name);
			}
		    adminMessage.Init(state, config);
			return adminMessage;
		}

		public MailboxMessage CreateNotificationMessage(MailboxMessageState state, MailboxMessageConfig config)
		{
			// The choice between the two notification types depends only on the state, not on the
			// config.
			MailboxMessage notificationMessage = InjectionService.Inject(CreateNotificationOrNewShrubMessage(state));
			notificationMessage.Init(state, config);
			return notificationMessage;
		}

		public MailboxMessage CreateClubNotificationMessage(MailboxMessageState state, MailboxMessageConfig config, string clubId, string clubName, string senderName)
		{
			var notificationMessage = InjectionService.Inject(new ClubMailboxNotificationMessage());
			notificationMessage.ClubName = clubName;
			notificationMessage.ClubId = clubId;
			notificationMessage.SenderName = senderName;
			notificationMessage.Init(state, config);
			return notificationMessage;
		}

		private MailboxMessage CreateNotificationOrNewShrubMessage(MailboxMessageState state)
		{
            if (state.IsNewShrubNotification())
            {
                return new NewShrubNotificationMessage();
            }
            return new MailboxNotificationMessage();
		}

		private MailboxMessage CreateUnsupportedMessage(string messageType)
		{
			Log.Warn("unsupported message of type {0}", messageType);
			var config = new MailboxMessageConfig() { Type = MailboxMessageType.Unsupported };
			// Not run through InjectionService, and initialised with a fresh empty state instead
			// of the incoming one.
			MailboxMessage message = new MailboxMessage();
			message.Init(new MailboxMessageState(), config);
			return message;
		}
	}
}
