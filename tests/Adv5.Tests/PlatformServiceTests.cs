using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.MessageQueue;
using Alsanor.Services;
using Alsanor.Services.Authentication;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The platform services of issue 9 as the program joins them: messages through the game
    /// server's message queues. Each test has a data folder of its own (ADV5_DATA).
    /// </summary>
    public class PlatformServiceTests : TestGame
    {
        [Fact]
        public void AMessageSentToAFriendsQueueIsReadBackByTheFriend()
        {
            SBS.Init("adv5-test");
            var friend = SignInAsNewUser();
            var me = SignInAsNewUser();
            Assert.NotEqual(friend.user_id, me.user_id);

            // A heart for the drink the friend gifted, as SendHeartForDrinkCommand sends it.
            var queue = Get<MessageQueueService>();
            var heart = new HeartMessageData { Id = "drink-7", Amount = 1 };
            Run(queue.Push(friend.user_id, MessageQueueConstants.HeartsQueue, heart));

            // Nothing came to the sender's own queue.
            Assert.Empty(Run(queue.ReadLatest<HeartMessageData>(MessageQueueConstants.HeartsQueue)));

            // The friend signs in on their device and reads it, with the sender's id.
            SignInAs(friend);
            var messages = Run(queue.ReadLatest<HeartMessageData>(MessageQueueConstants.HeartsQueue));
            var message = Assert.Single(messages);
            Assert.Equal(me.user_id, message.SenderUserId);
            Assert.Equal("drink-7", message.Content.Id);
            Assert.Equal(1, message.Content.Amount);

            // Once its timestamp is saved, the next read starts after it.
            queue.SaveTimeStamp(MessageQueueConstants.HeartsQueue, message.TimestampInMicroSeconds);
            Assert.Equal(message.TimestampInMicroSeconds, queue.GetLatestTimestampFor(MessageQueueConstants.HeartsQueue));
            Assert.Empty(Run(queue.ReadLatest<HeartMessageData>(MessageQueueConstants.HeartsQueue)));
        }

        [Fact]
        public void APeerGroupMemberIsFoundAsAFriendByItsSbsId()
        {
            SBS.Init("adv5-test");
            Get<ConstantsConfigService>().Init(new ConstantsConfig { AnonymousPeerGroup = new APGConstantsConfig() });
            Get<FlowerStateService>().Init(new FlowerState());
            Get<SceneStateService>().Init(new UserState());
            var peer = SignInAsNewUser();
            // The peer's game saves its profile, which its friends read.
            Run(Get<ProfileStateService>().SaveProfile(new GameState()));
            Get<PeerGroupService>().Init();
            UnityEngine.Engine.RunUntil(() => Get<PeerGroupService>().GroupId != string.Empty, 300);

            // Another player of the same language joins and loads their friends.
            var me = SignInAsNewUser();
            var friends = Get<SocialFriendsService>();
            Run(friends.LoadFriendsListAsync());

            var friend = friends.GetUserBySbsUserId(peer.user_id);
            Assert.IsType<PeerGroupUser>(friend);
            Assert.IsType<LocalSocialUser>(friends.GetUserBySbsUserId(me.user_id));
            Assert.Equal(1, friends.PeerGroupFriendsAmount());
            Assert.Equal(peer.user_id, friends.GetRandomPeerGroupFriendUserId());
        }

        private UserContext SignInAsNewUser()
        {
            SBS.Authentication.Logout();
            Assert.True(Run(SBS.Authentication.Authenticate(5)));
            return SBS.Authentication.GetUserContext().Copy();
        }

        /// <summary>
        /// A device where this user signed in before: its credentials are in the data folder.
        /// </summary>
        private void SignInAs(UserContext user)
        {
            SBS.Authentication.Logout();
            var path = Path.Combine(Application.persistentDataPath, "sbs", SBS.GameId + ".user.json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(user));
            Assert.True(Run(SBS.Authentication.Authenticate(5)));
            Assert.Equal(user.user_id, SBS.Authentication.GetUserContext().user_id);
        }
    }
}
