// Stands in for the SBS message queue service: a queue per topic and user, kept in files, that hands back the
// messages newer than a timestamp (microseconds since the Unix epoch) and tells the websocket server of new ones.
using System;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    public static class SbsMessageQueue
    {
        private static long lastTimestamp;

        /// <summary>Raised (outside the store's lock) with the queue, the receiving user and the stored message.</summary>
        public static event Action<string, string, JsonObject> Pushed;

        /// <summary>Appends {timestamp, sender_id, content} to the user's queue; timestamps only grow.</summary>
        public static JsonObject Push(string queue, string userId, string senderId, JsonNode content)
        {
            JsonObject message;
            lock (SbsServer.Lock)
            {
                var now = (DateTime.UtcNow.Ticks - DateTime.UnixEpoch.Ticks) / 10;
                lastTimestamp = Math.Max(now, lastTimestamp + 1);
                message = new JsonObject { ["timestamp"] = lastTimestamp, ["sender_id"] = senderId, ["content"] = content?.DeepClone() };
                var file = File(queue, userId);
                var messages = Store.ReadOrNull(file) as JsonArray ?? new JsonArray();
                messages.Add(message.DeepClone());
                Store.Write(file, messages);
            }
            Pushed?.Invoke(queue, userId, (JsonObject)message.DeepClone());
            return message;
        }

        public static JsonArray Since(string queue, string userId, long since)
        {
            lock (SbsServer.Lock)
            {
                var result = new JsonArray();
                if (Store.ReadOrNull(File(queue, userId)) is JsonArray messages)
                {
                    foreach (var message in messages)
                    {
                        if ((long)message["timestamp"] > since) result.Add(message.DeepClone());
                    }
                }
                return result;
            }
        }

        private static string File(string queue, string userId)
        {
            return System.IO.Path.Combine("queues", Store.SafeName(queue), Store.SafeName(userId) + ".json");
        }
    }
}
