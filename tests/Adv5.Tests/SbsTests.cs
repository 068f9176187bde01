using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Clubs;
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
        public void SbsAuthenticatorFindsTheSameUserAfterARestart()
        {
            SetupBinding();
            Run(injectionService.Inject(new global::Alsanor.Adv5.Services.SBSAuthenticator()).Authenticate());
            var first = SBS.Authentication.GetUserContext().user_id;

            Engine.Reset();
            SetupBinding();
            Run(injectionService.Inject(new global::Alsanor.Adv5.Services.SBSAuthenticator()).Authenticate());
            Assert.Equal(first, SBS.Authentication.GetUserContext().user_id);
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

        public class ClubMeta
        {
            public string Motto;
        }

        [Fact]
        public void ClubsServiceCreatesAClubAndFindsItAgain()
        {
            var founder = StartAndSignIn();
            var clubs = new ClubsService<ClubMeta>(SBS.Networking, SBS.Authentication);

            var created = Run(clubs.CreateClub("Palm Pals", "we water palms", ClubStatus.Open, new ClubMeta { Motto = "sun" }));
            Assert.Equal(ClubResponseResult.Success, created.Result);
            Assert.Equal(founder, Assert.Single(created.Members).UserId);
            Assert.Equal(Tier.Admin, created.Members[0].Tier);

            var found = Run(clubs.GetClub(created.Id));
            Assert.Equal("Palm Pals", found.Name);
            Assert.Equal("sun", found.Data.Motto);

            // After a restart the player's club is found from the server's files.
            StartAndSignIn();
            var mine = Run(new ClubsService<ClubMeta>(SBS.Networking, SBS.Authentication).GetPlayersClub());
            Assert.Equal(ClubResponseResult.Success, mine.Result);
            Assert.Equal(created.Id, mine.Id);
        }
    }
}
