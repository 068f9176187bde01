using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Alsanor.PubSub;
using MessageQueueMessage = Alsanor.PubSub.Core.Types.MessageQueueMessage<Adv5.Tests.PubSubTests.Drink>;
using Alsanor.Services;
using SbsStandIn;
using UnityEngine;
using Xunit;

namespace Adv5.Tests
{
    /// <summary>
    /// The game's PubSub client against the stand-in message server on 127.0.0.1.
    /// </summary>
    public class PubSubTests : TestGame
    {
        public class Drink
        {
            public string Kind;
        }

        public PubSubTests() : base(bind: false)
        {
            SbsPubSubServer.Start(0);
            PubSubSettings.EndpointUrl = SbsPubSubServer.Url;
        }

        public override void Dispose()
        {
            SbsPubSubServer.Stop();
            PubSubSettings.EndpointUrl = null;
            base.Dispose();
        }

        /// <summary>Runs frames until done, giving the socket's threads real time between them.</summary>
        private static bool Pump(Func<bool> done, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (done()) return true;
                Engine.Frame();
                Thread.Sleep(5);
            }
            return done();
        }

        [Fact]
        public void ASubscriberGetsTheMessagesNewerThanSinceAndThenEachNewOne()
        {
            var userId = StartAndSignIn();
            var older = SbsMessageQueue.Push("drinks", userId, "friend", System.Text.Json.Nodes.JsonNode.Parse("{\"Kind\":\"tea\"}"));
            SbsMessageQueue.Push("drinks", userId, "friend", System.Text.Json.Nodes.JsonNode.Parse("{\"Kind\":\"juice\"}"));

            var received = new List<MessageQueueMessage>();
            var service = new PubSubService(SBS.Authentication, SBS.GameId);
            service.Init();
            var connect = global::Alsanor.Coroutines.Coroutines.Start(service.Connect());
            Assert.True(Pump(() => connect.IsCompleted));
            Assert.True(connect.Value);

            var topic = "messages/v1/queue/drinks/" + userId;
            var since = new Dictionary<string, object> { { "since", (long)older["timestamp"] } };
            var subscribe = global::Alsanor.Coroutines.Coroutines.Start(service.Subscribe<MessageQueueMessage>(topic, received.Add, since));
            Assert.True(Pump(() => subscribe.IsCompleted));
            Assert.True(subscribe.Value);

            Assert.True(Pump(() => received.Count == 1));
            Assert.Equal("juice", received[0].Content.Kind);
            Assert.Equal("friend", received[0].SenderId);

            SbsMessageQueue.Push("drinks", userId, "friend", System.Text.Json.Nodes.JsonNode.Parse("{\"Kind\":\"cocoa\"}"));
            Assert.True(Pump(() => received.Count == 2));
            Assert.Equal("cocoa", received[1].Content.Kind);
            Assert.True(received[1].Timestamp > received[0].Timestamp);
            service.Dispose();
        }
    }
}
