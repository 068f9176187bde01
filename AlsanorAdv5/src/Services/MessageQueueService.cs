using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Core.Network;
using Alsanor.Coroutines;
using Alsanor.MessageQueue;
using Newtonsoft.Json;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The SBS message queues: Push appends a content to other users' queue of a topic, Read
    /// gives the signed-in user's messages of a topic newer than a timestamp (Unix microseconds).
    /// The timestamp of the latest handled message of each topic is kept in the game state
    /// (MessageQueueState), so ReadLatest starts where the last read stopped; callers store it
    /// with SaveTimeStamp inside GameStateService.Save.
    /// </summary>
    public class MessageQueueService : IMessageQueueService
    {
        readonly NLog.Log Log = NLog.Log.Logger<MessageQueueService>();

        MessageQueueState state = new MessageQueueState();

        public void Init(MessageQueueState state)
        {
            this.state = state ?? new MessageQueueState();
        }

        public IEnumerator Push<T>(string entityId, string queue, T content, int timeout = 20)
        {
            var request = new SbsRequest
            {
                Method = HttpMethod.POST,
                Path = string.Format("/messagequeue/v1/queues/{0}/users/{1}", Uri.EscapeDataString(queue), Uri.EscapeDataString(entityId)),
                Body = JsonConvert.SerializeObject(content),
                UserContext = Authentication.GetUserContext(),
                UseSignature = true,
                TimeoutInSeconds = timeout
            };
            return Send(request);
        }

        /// <summary>
        /// Pushes the content to each user in turn; the first failure stops the rest.
        /// </summary>
        public IEnumerator Push<T>(List<string> entityIds, string queue, T content, int timeout = 20)
        {
            foreach (string entityId in entityIds)
            {
                yield return Push(entityId, queue, content, timeout);
            }
        }

        public IEnumerator<Message<T>[]> Read<T>(string queue, long timestamp, int timeout = 20)
        {
            var request = new SbsRequest
            {
                Method = HttpMethod.GET,
                Path = string.Format("/messagequeue/v1/queues/{0}?since={1}", Uri.EscapeDataString(queue), timestamp),
                UserContext = Authentication.GetUserContext(),
                UseSignature = true,
                TimeoutInSeconds = timeout
            };
            return Send(request).ContinueWith(response => JsonConvert.DeserializeObject<Message<T>[]>(response.BodyString) ?? new Message<T>[0]);
        }

        /// <summary>
        /// The messages of the topic after the last saved timestamp.
        /// </summary>
        public IEnumerator<Message<T>[]> ReadLatest<T>(string queue, int timeout = 20)
        {
            return Read<T>(queue, GetLatestTimestampFor(queue), timeout);
        }

        public long GetLatestTimestampFor(string queue)
        {
            long timestamp;
            return state.Queue.TryGetValue(queue, out timestamp) ? timestamp : 0;
        }

        public void SaveTimeStamp(string queue, long timestamp)
        {
            state.Queue[queue] = timestamp;
        }

        IEnumerator<SbsResponse> Send(SbsRequest request)
        {
            return Networking.Send(request).ContinueWith(response =>
            {
                if (response.HasError())
                {
                    Log.Warn("{0} {1} failed: {2}", request.Method, request.Path, response.StatusCode);
                    throw new SbsNetworkingRequestFailedException(string.Format("{0} {1} failed with {2}", request.Method, request.Path, response.StatusCode), response.Error);
                }
                return response;
            });
        }
    }
}
