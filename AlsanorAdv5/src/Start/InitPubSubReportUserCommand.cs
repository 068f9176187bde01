/*
 * Listens on the report_user channel and turns each message received into a run of
 * ReportLocalUserCommand for the user id it carries. Execute starts ConnectAndSubscribe as a
 * coroutine, the outcome of the first subscription is passed to TrackInitialSubscriptionResult,
 * and OnUnsubscribed starts the same subscription again whenever the channel drops.
 */
namespace Alsanor.Adv5.Start
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	using System.Collections;
	using System.Collections.Generic;
	using Core;
	using Coroutines;
	using NLog;
	using PlayerProfiles;
	using PubSub;
	using PubSub.Core;
	using Services;
	using PubSubService = Alsanor.Adv5.Services.PubSubService;
	using UnityEngine;

	public class InitPubSubReportUserCommand : ICommand
	{
		private readonly Log Log = Log.Logger<InitPubSubReportUserCommand>();

		[Inject] public PubSubService PubSubService { private get; set; }
		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }
		/// <summary>
		/// Passes each new ReportLocalUserCommand through Inject before it is executed.
		/// </summary>
		[Inject] public InjectionService InjectionService { private get; set; }

		public void Execute()
		{
			Log.Info("subscribing to report_user");
			// Runs as a coroutine, so Execute returns before the subscription exists.
			Coroutines.Start(ConnectAndSubscribe());
		}

		private IEnumerator<bool> ConnectAndSubscribe()
		{
			// The starting point is the player's LastNameChange, not a stored message timestamp as
			// on other channels.
			return PubSubService.
				ConnectAndSubscribe<MessageQueueMessage<ReportRemoteUserCommand.ReportData>>(
					"report_user",
					PlayerProfileStateService.State.LastNameChange,
                    OnMessageReceived,
					OnUnsubscribed).
				ContinueWith(success =>
				{
                    return PubSubService.TrackInitialSubscriptionResult("report_user", success);
                });
        }

		private IEnumerator OnUnsubscribed()
		{
			Log.Info("resubscribing to report_user");
			// Subscribes again after every drop, starting from the same name-change time, so
			// earlier reports may arrive again.
			return ConnectAndSubscribe();
		}

		private void OnMessageReceived(MessageQueueMessage<ReportRemoteUserCommand.ReportData> message)
		{
			// Nothing is saved here, so each report received runs ReportLocalUserCommand again.
			InjectionService
				.Inject(new ReportLocalUserCommand(message.Content.UserId))
				.Execute();
		}
	}
}
