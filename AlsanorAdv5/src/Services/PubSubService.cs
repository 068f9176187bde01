/*
 * Wraps the library pub/sub client for per-user message topics and keeps its connection alive.
 * Init builds the client once and schedules a check after ten seconds; ConnectAndSubscribe
 * registers a topic, connects and subscribes to its user-specific path. Each check reconnects if
 * needed, runs the unsubscribed callback of every topic that lost its subscription, then schedules
 * the next check until three consecutive checks end disconnected. The topics map, the scheduled
 * check and the running check coroutine are shared state, all released by Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Services;
using Alsanor.Services.Identity;

namespace Alsanor.Adv5.Services
{
    public class PubSubService : Alsanor.PubSub.IPubSubErrorHandler, IDisposable
    {
        /// <summary>
        /// Filled with the topic name and the current SBS user id, e.g. topic gifts and user u1
        /// give messages/v1/queue/gifts/u1.
        /// </summary>
        private const string TopicPathFormat = "messages/v1/queue/{0}/{1}";
        /// <summary>
        /// Checks stop once this many consecutive checks end without a connection.
        /// </summary>
        private const int ReconnectionAttemptMax = 3;

        private readonly Log Log
            = Log.Logger<PubSubService>();

        private readonly TimeSpan SubscriptionCheckTimeInSeconds = TimeSpan.FromSeconds(10);
        
        /// <summary>
        /// Keyed by topic name; only the unsubscribed callback is kept, the message callback is
        /// not.
        /// </summary>
        private readonly Dictionary<string, Topic> topics = new Dictionary<string, Topic>();

        private bool init;

        private Alsanor.PubSub.PubSubService service;

        [Inject]
        public IScheduler Scheduler { private get; set; }

        private Future<object> reconnectCoroutine;
        private IDisposable connectionCheckSchedule;

        /// <summary>
        /// Counts consecutive checks that ended disconnected; reset to zero by any check that ends
        /// connected.
        /// </summary>
        private int reconnectionAttempt;

        public void Init()
        {
            // Repeat calls do nothing, so the client is created and the check scheduled at most
            // once; service stays null until this runs, so Init must come before the other methods
            // that use the client.
            if (init)
            {
                return;
            }
            init = true;
            service = new Alsanor.PubSub.PubSubService(
                Alsanor.Services.SBS.Authentication,
                AppEnvironment.GetCurrent().SBSGameId
            );
            service.SetErrorHandler(this);
            service.Init();

            connectionCheckSchedule.SafeDispose();
            connectionCheckSchedule = Scheduler.Schedule(
                GetType().FullName,
                CheckConnectionAndSubscriptions,
                SubscriptionCheckTimeInSeconds,
                false
            );
        }

        public IEnumerator<bool> ConnectAndSubscribe<T>(string topic, DateTime timeStamp, Action<T> messageCallback, Func<IEnumerator> unsubscribedCallback) where T : class
        {
            // A topic already present keeps its first unsubscribed callback; the new one is
            // ignored.
            if (!topics.ContainsKey(topic))
            {
                topics.Add(topic, new Topic {UnsubscribedCallback = unsubscribedCallback});
            }

            return service.Connect()
                .ContinueWith(success => HandleConnectResult(topic, timeStamp, messageCallback, success))
                .Catch(e =>
                {
                    Log.Warn("exception caught whilst connecting {0}", e);
                    return false;
                });
        }

        #region IErrorHandler

        public void HandleError(string message)
        {
            Log.Warn("error! " + message);
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            topics.Clear();
            reconnectCoroutine.SafeDispose();
            connectionCheckSchedule.SafeDispose();
            service.SafeDispose();
        }

        #endregion

        #region Logic

        private IEnumerator<bool> HandleConnectResult<T>(string topic, DateTime timeStamp, Action<T> callback, bool success) where T : class
        {
            if (!success)
            {
                Log.Info("failed to connect!");
                return Alsanor.Coroutines.Coroutines.Yield(false);
            }

            return SubscribeToTopic(topic, timeStamp, callback);
        }

        private IEnumerator<bool> SubscribeToTopic<T>(string topic, DateTime timeStamp, Action<T> callback) where T : class
        {
            // An existing subscription yields true at once, so calling twice for one topic makes
            // no second subscription.
            if (service.IsSubscribed(GetTopicPath(topic)))
            {
                Log.Info("already subscribed to " + GetTopicPath(topic));
                return Alsanor.Coroutines.Coroutines.Yield(true);
            }

            // The timestamp goes along as the since parameter.
            return service.Subscribe(GetTopicPath(topic), callback, GetTimestampParams(timeStamp))
                          .ContinueWith(success => HandleSubscriptionResult(topic, success));
        }

        private IEnumerator<bool> HandleSubscriptionResult(string topic, bool success)
        {
            if (!success)
            {
                Log.Info(string.Format("failed to join channel {0}", GetTopicPath(topic)));
                return Alsanor.Coroutines.Coroutines.Yield(false);
            }

            Log.Info("successfully joined channel " + GetTopicPath(topic));
            return Alsanor.Coroutines.Coroutines.Yield(true);
        }

        private void CheckConnectionAndSubscriptions()
        {
            // Starts from an empty coroutine so the reconnect and callback steps can be appended
            // only when needed.
            IEnumerator coroutine = Alsanor.Coroutines.Coroutines.Empty();

            if (!service.IsConnected())
            {
                // A lost connection is disconnected first, then connected again.
                coroutine = coroutine.ContinueWith(
                    () => service.Disconnect().ContinueWith(service.Connect)
                );
            }

            foreach (KeyValuePair<string, Topic> entry in topics)
            {
                // Subscription state is read now, when the chain is built, before any reconnect in
                // it has run.
                if (service.IsSubscribed(GetTopicPath(entry.Key)))
                {
                    continue;
                }

                // Copied into a local so each deferred callback refers to its own topic.
                Topic topic = entry.Value;
                coroutine = coroutine.ContinueWith(() => topic.UnsubscribedCallback());
            }

            // Rescheduling is chained after the Catch that logs exceptions, and the coroutine is
            // kept so Dispose can end it.
            reconnectCoroutine = Alsanor.Coroutines.Coroutines.Start(
                                             coroutine.Catch(e =>
                                             {
                                                 Log.Warn("exception caught while reconnecting {0}", e);
                                             })
                                             .ContinueWith(ReScheduleCheckConnectionAndSubscriptions)
                                         );
        }

        private void ReScheduleCheckConnectionAndSubscriptions()
        {
            if (service.IsConnected())
            {
                reconnectionAttempt = 0;
            }
            else
            {
                reconnectionAttempt++;
            }

            // Example: three checks in a row ending disconnected move the count to 1, 2, 3; at 3
            // no new check is scheduled, and Init will not start one again because of its guard.
            if (reconnectionAttempt < ReconnectionAttemptMax)
            {
                connectionCheckSchedule = Scheduler.Schedule(
                    GetType().FullName,
                    CheckConnectionAndSubscriptions,
                    SubscriptionCheckTimeInSeconds,
                    false
                );
            }
            else
            {
                Log.Warn("failed to reconnect after {0} attempts", reconnectionAttempt);
            }
        }

        private static Dictionary<string, object> GetTimestampParams(DateTime timeStamp)
        {
            // Sends the timestamp, converted by ToUnixTimestampInMicroSeconds, under the key
            // since.
            return new Dictionary<string, object> {
                {"since", timeStamp.ToUnixTimestampInMicroSeconds()}
            };
        }

        private static string GetTopicPath(string topic)
        {
            // Reads the user id on every call, so paths follow whichever user is signed in at that
            // moment.
            return string.Format(TopicPathFormat, topic, Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
        }

        private class Topic
        {
            public Func<IEnumerator> UnsubscribedCallback;
        }

        #endregion

        #region Debug

        [Inject]
        public ITrackingService TrackingService
        {
            private get;
            set;
        }

        /// <summary>
        /// Returns success unchanged so it can sit inline in a chain while logging the outcome.
        /// </summary>
        public bool TrackInitialSubscriptionResult(string topic, bool success)
        {
            var message = !success ? "failed to join channel " + topic : "successfully joined channel " + topic;
            Track(message);
            return success;
        }

        public void Track(string message)
        {
            // Messages go out as dev_log events, prefixed with [pubsub].
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"msg", string.Format("[pubsub] : {0}", message)}
            };
            TrackingService.Track("dev_log", parameters);
        }

        public string GetStatusText()
        {
            // Produces one line for the connection state and one per registered topic with its
            // current subscription state.
            var statusText = new StringBuilder();
            statusText.AppendLine("pubsub");
            statusText.AppendFormat("is connected : {0}", service.IsConnected());
            statusText.AppendLine(string.Empty);
            foreach (KeyValuePair<string, Topic> entry in topics)
            {
                statusText.AppendFormat("{0} : {1}", entry.Key, service.IsSubscribed(GetTopicPath(entry.Key)));
                statusText.AppendLine(string.Empty);
            }
            return statusText.ToString();
        }
        #endregion
    }
}
