/*
 * Keeps a subscription to the hearts channel and stores each received heart in the bar state. The
 * start point for the subscription is the latest saved hearts timestamp, which each handled
 * message moves forward. When the subscription ends, OnUnsubscribed starts it again through the
 * same path.
 */
namespace Alsanor.Adv5.Start
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	using System.Collections;
	using System.Collections.Generic;
	using Core;
	using Coroutines;
	using NLog;
	using PubSub.Core.Types;
	using Services;

	public class InitPubSubHeartsCommand : ICommand
	{
		private readonly Log Log = Log.Logger<InitPubSubHeartsCommand>();

		[Inject] public BarStateService BarStateService { private get; set; }
		[Inject] public PubSubService PubSubService { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }
		[Inject] public MessageQueueService MessageQueueService { private get; set; }

		public void Execute()
		{
			Log.Info("subscribing to hearts");
			Coroutines.Start(ConnectAndSubscribe());
		}

		/// <summary>
		/// The hearts timestamp is read again on every call, so a resubscribe starts from the
		/// newest message stored so far; each attempt's success is reported to tracking.
		/// </summary>
		private IEnumerator<bool> ConnectAndSubscribe()
		{
			return PubSubService.
				ConnectAndSubscribe<MessageQueueMessage<HeartMessageData>>(
					"hearts",
					MessageQueueService.GetLatestTimestampFor("hearts").FromUnixTimestampInMicroSeconds(),
					OnMessageReceived,
					OnUnsubscribed).
				ContinueWith(success =>
				{
					return PubSubService.TrackInitialSubscriptionResult("hearts", success);
				});
		}

		private IEnumerator OnUnsubscribed()
		{
			Log.Info("resubscribing to hearts");
			return ConnectAndSubscribe();
		}

		private void OnMessageReceived(MessageQueueMessage<HeartMessageData> message)
		{
			// The timestamp and the heart are recorded together in one Save callback, timestamp
			// first.
			GameStateService.Save(() =>
			{
				MessageQueueService.SaveTimeStamp("hearts", message.Timestamp);

				BarStateService.AddReceivedHeart(message.SenderId, message.Content);
			});
		}
	}
}
