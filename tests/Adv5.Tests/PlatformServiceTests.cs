using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Services;
using Alsanor.Services.Authentication;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The platform services as the program joins them: the game server's peer groups
    /// as friends. Each test has a data folder of its own (ADV5_DATA).
    /// </summary>
    public class PlatformServiceTests : TestGame
    {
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
    }
}
