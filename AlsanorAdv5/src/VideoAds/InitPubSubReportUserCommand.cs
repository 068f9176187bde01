/*
 * Keeps the client subscribed to the report_user pub-sub channel and turns each received report
 * into a local report command. Execute starts a coroutine that connects and subscribes, passing
 * the profile's LastNameChange value along with the message and unsubscribe handlers. When
 * subscribing finishes, its success flag is tracked. When the service signals an unsubscribe, the
 * same sequence is handed back so the channel is rejoined.
 */
using System.Collections;
using System.Collections.Generic;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Core.Services;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.PubSub;

namespace Alsanor.Adv5.VideoAds
{
    public class InitPubSubReportUserCommand : ICommand
    {
        private readonly NLog.Log Log = NLog.Log.Logger<InitPubSubReportUserCommand>();
        public InitPubSubReportUserCommand()
        {
        }

        [Inject]
        public PubSubService PubSubService { private get; set; }

        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public void Execute()
        {
            Log.Info("subscribing to report_user");
            Coroutines.Coroutines.Start(ConnectAndSubscribe());
        }

        private IEnumerator<bool> ConnectAndSubscribe()
        {
            // The continuation runs after every subscribe attempt, including resubscribes from
            // OnUnsubscribed, so each one is tracked through TrackInitialSubscriptionResult.
            return Coroutines.Coroutines.ContinueWith(
                PubSubService
                    .ConnectAndSubscribe<MessageQueueMessage<ReportRemoteUserCommand.ReportData>>(
                        "report_user",
                        PlayerProfileStateService.State.LastNameChange,
                        OnMessageReceived,
                        OnUnsubscribed),
                (bool success) => PubSubService.TrackInitialSubscriptionResult("report_user", success));
        }

        private IEnumerator OnUnsubscribed()
        {
            Log.Info("resubscribing to report_user");
            return ConnectAndSubscribe();
        }

        private void OnMessageReceived(MessageQueueMessage<ReportRemoteUserCommand.ReportData> message)
        {
            // The new command's injected properties are filled before Execute runs; only the
            // reported UserId is taken from the message content.
            InjectionService.Inject(new ReportLocalUserCommand(message.Content.UserId)).Execute();
        }
    }
}
