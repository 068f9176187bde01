/*
 * Subscribes to the drinks channel and turns each received message into a drink stored in the bar
 * state. Every subscription, first or repeated, passes the newest saved drinks timestamp as its
 * starting point. Each received message saves its timestamp along with the drink.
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

	public class InitPubSubDrinksCommand : ICommand
	{
		private readonly Log Log = Log.Logger<InitPubSubDrinksCommand>();

		[Inject] public BarStateService BarStateService { private get; set; }
		[Inject] public PubSubService PubSubService { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }
		[Inject] public MessageQueueService MessageQueueService { private get; set; }

		public void Execute()
		{
			Log.Info("subscribing to drinks");
			Coroutines.Start(ConnectAndSubscribe());
		}

		/// <summary>
		/// Each call, including resubscribes from OnUnsubscribed, reads the timestamp afresh and
		/// reports its success to TrackInitialSubscriptionResult.
		/// </summary>
		private IEnumerator<bool> ConnectAndSubscribe()
		{
			return PubSubService.
				ConnectAndSubscribe<MessageQueueMessage<DrinkMessageData>>(
					"drinks",
					MessageQueueService.GetLatestTimestampFor("drinks").FromUnixTimestampInMicroSeconds(),
					OnMessageReceived,
					OnUnsubscribed).
				ContinueWith(success =>
				{
					return PubSubService.TrackInitialSubscriptionResult("drinks", success);
				});
		}

		private IEnumerator OnUnsubscribed()
		{
			Log.Info("resubscribing to drinks");
			return ConnectAndSubscribe();
		}

		private void OnMessageReceived(MessageQueueMessage<DrinkMessageData> message)
		{
			// Timestamp and drink are saved in one Save callback, with the timestamp written
			// first.
			GameStateService.Save(() =>
			{
				MessageQueueService.SaveTimeStamp("drinks", message.Timestamp);

				BarStateService.AddReceivedDrink(message.SenderId, message.Content);
			});
		}
	}
}
