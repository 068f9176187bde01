using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Coroutines;
using Alsanor.Services;
using Alsanor.Services.KeyValueStore;
using UnityEngine;
using Xunit;

namespace Adv5.Tests
{
    /// <summary>
    /// The game server's SDK through the game's callers, against the in-process stand-in server;
    /// each test has a data folder of its own (ADV5_DATA), so its server state starts empty.
    /// </summary>
    public class SbsTests : TestGame
    {
        public SbsTests() : base(bind: false)
        {
        }

        [Fact]
        public void ABucketWriteMergesWithNewerServerDataAndOthersReadIt()
        {
            var owner = StartAndSignIn();
            Assert.True(Run(SBS.KeyValueStore.WriteJsonToBucket("island_1", "{\"items\":[1]}", 1, (mine, server) => mine)).Success);

            // A second device of the same user: it has not seen the first write, so its write meets newer data.
            StartAndSignIn();
            var merged = Run(SBS.KeyValueStore.WriteJsonToBucket("island_1", "{\"items\":[2]}", 1,
                (mine, server) => new global::Alsanor.Core.Data.SbsRichData(server.Data.Replace("]", ",2]"), 1)));
            Assert.True(merged.Success);
            Assert.Equal("{\"items\":[1,2]}", merged.MergedSbsData.Data);

            SBS.Authentication.Logout();
            StartAndSignIn();
            Assert.Equal("{\"items\":[1,2]}", Run(SBS.KeyValueStore.ReadFromBucket("island_1", owner, 5)).Data.Data);
            Assert.Null(Run(SBS.KeyValueStore.ReadFromBucket("island_2", owner, 5)).Data);
        }
    }
}
