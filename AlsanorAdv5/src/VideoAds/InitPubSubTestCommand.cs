/*
 * Checks pub-sub delivery end to end on the pubsub_test channel. Execute starts a coroutine that
 * subscribes using the scheduler's current UTC time. Once the result is known, HandleResult tracks
 * it and, on success, pushes a TestPubSub stamped with its send time to the current user's queue.
 * When that message arrives, its delivery time is tracked. A disconnect logs a warning and
 * subscribes again.
 */
using System.Collections;
using Newtonsoft.Json;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.PubSub.Core.Types;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.VideoAds
{
    public class InitPubSubTestCommand : ICommand
    {
        private readonly NLog.Log Log = NLog.Log.Logger<InitPubSubTestCommand>();

        public InitPubSubTestCommand()
        {
        }

        [Inject]
        public PubSubService PubSubService { private get; set; }

        [Inject]
        public MessageQueueService MessageQueueService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        public void Execute()
        {
            Coroutines.Coroutines.Start(ConnectAndSubscribe());
        }

        private IEnumerator ConnectAndSubscribe()
        {
            return Coroutines.Coroutines.ContinueWith(
                PubSubService.ConnectAndSubscribe<MessageQueueMessage<TestPubSub>>("pubsub_test", Scheduler.UtcNow, OnMessageReceived, OnDisconnected),
                (bool success) => HandleResult(success));
        }

        private IEnumerator OnDisconnected()
        {
            Log.Warn("PubSubTestCommand - OnDisconnected ()");
            return ConnectAndSubscribe();
        }
        private void OnMessageReceived(MessageQueueMessage<TestPubSub> message)
        {
            // The tracked time is the arrival timestamp minus the embedded send time; a message
            // stamped 5000 that was sent at 4200 is tracked as taking 800.
            PubSubService.Track($"message received at [{message.Timestamp}] and took [{message.Timestamp - message.Content.SentTimestamp}]");
        }

        private IEnumerator HandleResult(bool success)
        {
            PubSubService.TrackInitialSubscriptionResult("pubsub_test", success);

            if (success)
            {
                var userId = Authentication.GetUserContext().user_id;
                // Returning the push as the continuation coroutine means it starts only after the
                // result is tracked, and only when subscribing succeeded.
                return MessageQueueService.Push(userId, "pubsub_test", new TestPubSub
                {
                    SentTimestamp = Scheduler.UtcNow.ToUnixTimestampInMicroSeconds()
                });
            }

            // A failed subscription yields an empty coroutine, so no test message is sent.
            return Coroutines.Coroutines.Empty();
        }

        public class TestPubSub
        {
            /// <summary>
            /// Serialized under the key sent; holds microseconds since the Unix epoch.
            /// </summary>
            [JsonProperty("sent")]
            public long SentTimestamp;
        }
    }
}
