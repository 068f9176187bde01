/*
 * Turns club members into social user objects and caches them by user id.
 * LoadSocialUsersForMembers resolves every member at once, as the signed-in player, a known friend
 * or a newly created user, and stores each in the cache. Only after all of them are stored does it
 * load profile states for members who are neither the player nor friends, writing each state onto
 * the cached user. GetSocialUser only reads the cache, so it finds a member only after that load
 * has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Clubs;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;
using static Alsanor.Adv5.Services.ProfileStatesResponse;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class MemberDetailService
    {
        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject]
        public SocialUserFactory SocialUserFactory { private get; set; }
        [Inject]
        public ProfileStateService ProfileStateService { private get; set; }

        private readonly Dictionary<string, ISocialUser> socialUsers = new Dictionary<string, ISocialUser>();

        public ISocialUser GetSocialUser(ClubMember member)
        {
            return socialUsers.SafeGetValue(member.UserId);
        }

        public IEnumerator LoadSocialUsersForMembers(IEnumerable<ClubMember> members)
        {
            // The profile load is chained after every user is resolved because it indexes the
            // cache with each returned profile's user id.
            return StartAllAndAwait(members, member => CreateOrGetUser(member).ContinueWith(user=>
            {
                socialUsers.SafeAdd(user.GetSbsUserId(), user);
            })).ContinueWith(() => LoadProfilesForOtherClubMembers(members));
        }

        private IEnumerator<ISocialUser> CreateOrGetUser(ClubMember member)
        {
            // The player comes from the friends service's own user, not from the factory.
            if(member.IsPlayer())
            {
                return SocialFriendsService.GetMeUser().Yield<ISocialUser>();
            }

            var friend = SocialFriendsService.GetUserBySbsUserId(member.UserId);
            if(friend.IsNotNull())
            {
                return friend.Yield();
            }
            // A user created here gets the member's id set before it is returned, because the
            // cache key is read back from the user.
            return SocialUserFactory.CreateCafeUser(member.UserId).ContinueWith(u =>
            {
                u.SetSbsUserId(member.UserId);
                return u;

            }).Cast<ISocialUser>();
        }

        private IEnumerator LoadProfilesForOtherClubMembers(IEnumerable<ClubMember> members)
        {
            // Keeps only members who are neither the player nor a known friend; each returned
            // profile's cached user is then cast to RemoteSocialUser.
            var otherMembers = members.Where(IsClubMemberOutsideFriendGroup).ToList();

            return ProfileStateService.LoadProfiles(null, otherMembers.Select(member => member.UserId).ToArray()).ContinueWith(profiles =>
            {
                foreach(var profile in profiles)
                {
                    ((RemoteSocialUser)socialUsers[profile.SbsUserId]).SetProfileState(profile.ProfileState);
                }
            });
        }

        private bool IsClubMemberOutsideFriendGroup(ClubMember member)
        {
            return !member.IsPlayer() && SocialFriendsService.GetUserBySbsUserId(member.UserId) == null;
        }
    }
}
