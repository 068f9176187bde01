using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The player's friends: the other members of the anonymous peer group and, when logged in
    /// with Facebook, the Facebook friends. The list is loaded in the background at start-up and
    /// looked up by SBS user id wherever the game shows a friend (activity log, drinks, visits).
    /// During the visit-friends tutorial the tutorial character leads the list.
    /// </summary>
    public class SocialFriendsService
    {
        [Inject]
        public PeerGroupService PeerGroupService { private get; set; }

        [Inject]
        public IFacebookService FacebookService { private get; set; }

        [Inject]
        public SocialUserFactory SocialUserFactory { private get; set; }

        [Inject]
        public CafeUserService CafeUserService { private get; set; }

        readonly NLog.Log Log = NLog.Log.Logger<SocialFriendsService>();

        private readonly System.Random random = new System.Random();

        private LocalSocialUser meUser;

        public List<ISocialUser> Friends { get; private set; } = new List<ISocialUser>();

        public void Init()
        {
            StartLoadingFriends();
        }

        /// <summary>
        /// Loads the friends in the background; a failure keeps the friends known so far.
        /// </summary>
        public void StartLoadingFriends()
        {
            LoadFriendsListAsync()
                .Catch(e => Log.Warn("loading friends failed: {0}", e.Message))
                .Start();
        }

        public void ResetFriends()
        {
            Friends = new List<ISocialUser>();
        }

        /// <summary>
        /// Peer group friends first, then the Facebook friends; the result replaces Friends.
        /// </summary>
        public IEnumerator<List<ISocialUser>> LoadFriendsListAsync()
        {
            return LoadPeerGroupFriendsAsync().ContinueWith(peerGroupUsers => LoadFacebookFriendsAsync()
                .ContinueWith(facebookUsers =>
                {
                    var tutorialUsers = Friends.OfType<TutorialUser>().Cast<ISocialUser>();
                    Friends = tutorialUsers.Concat(peerGroupUsers.Cast<ISocialUser>()).Concat(facebookUsers.Cast<ISocialUser>()).ToList();
                    return Friends;
                }));
        }

        public IEnumerator<List<PeerGroupUser>> LoadPeerGroupFriendsAsync()
        {
            return PeerGroupService.LoadFriends();
        }

        /// <summary>
        /// The tutorial character followed by the player's friends; the tutorial character stays
        /// in Friends until ResetFriends, so the tutorial can visit it.
        /// </summary>
        public IEnumerator<IEnumerable<ISocialUser>> LoadFriendsForTutorialAsync()
        {
            return SocialUserFactory.CreateTutorialUser().ContinueWith(tutorialUser =>
            {
                tutorialUser.SetSbsUserId(SocialUserFactory.GetTutorialNpcSbsId());
                Friends = new List<ISocialUser> { tutorialUser }
                    .Concat(Friends.Where(friend => !(friend is TutorialUser)))
                    .ToList();
                return LoadFriendsListAsync()
                    .Catch(e => Log.Warn("loading friends for the tutorial failed: {0}", e.Message))
                    .ContinueWith(() => (IEnumerable<ISocialUser>)Friends);
            });
        }

        /// <summary>
        /// The club members and invited players with these ids who have a profile; the player
        /// is never among them.
        /// </summary>
        public IEnumerator<List<ISocialUser>> LoadSocialUsersForCafe(List<string> sbsIds)
        {
            var users = new List<ISocialUser>();
            IEnumerator chain = Alsanor.Coroutines.Coroutines.Empty();
            foreach (var sbsId in sbsIds.Distinct())
            {
                var id = sbsId;
                chain = chain.ContinueWith(() => CafeUserService.GetCafeUser(id).ContinueWith((OptionalResult<CafeUser> cafeUser) =>
                {
                    if (cafeUser.HasValue)
                    {
                        users.Add(cafeUser.Value);
                    }
                }));
            }
            return chain.ContinueWith(() => users);
        }

        /// <summary>
        /// The player herself or the friend with this SBS user id, or null when there is no such
        /// user.
        /// </summary>
        public ISocialUser GetUserBySbsUserId(string sbsUserId)
        {
            if (string.IsNullOrEmpty(sbsUserId))
            {
                return null;
            }
            if (GetMeUser().GetSbsUserId() == sbsUserId)
            {
                return GetMeUser();
            }
            return Friends.FirstOrDefault(friend => friend.GetSbsUserId() == sbsUserId);
        }

        public LocalSocialUser GetMeUser()
        {
            if (meUser == null)
            {
                meUser = SocialUserFactory.CreateLocalUser();
            }
            return meUser;
        }

        /// <summary>
        /// Facebook users show their full Facebook name, everyone else the name of GetName.
        /// </summary>
        public string GetFullName(ISocialUser user)
        {
            var facebookUser = user as FacebookUser;
            return facebookUser != null ? facebookUser.GetFullFacebookName() : user.GetName();
        }

        /// <summary>
        /// The friend's name, or the anonymous peer group name of the id for someone who is no
        /// (longer a) friend.
        /// </summary>
        public string GetFriendName(string sbsUserId)
        {
            var user = GetUserBySbsUserId(sbsUserId);
            return user != null ? user.GetName() : SocialUserFactory.GenerateAPGName(sbsUserId ?? string.Empty);
        }

        public bool IsFacebookConnected()
        {
            return FacebookService.IsLoggedIn();
        }

        public int FacebookFriendsAmount()
        {
            return Friends.OfType<FacebookUser>().Count();
        }

        public int PeerGroupFriendsAmount()
        {
            return Friends.OfType<PeerGroupUser>().Count();
        }

        /// <summary>
        /// A random peer group friend's SBS user id, or null with no peer group friends loaded.
        /// </summary>
        public string GetRandomPeerGroupFriendUserId()
        {
            var ids = Friends.OfType<PeerGroupUser>().Select(user => user.GetSbsUserId()).Where(id => !string.IsNullOrEmpty(id)).ToList();
            return ids.Count == 0 ? null : ids[random.Next(ids.Count)];
        }

        private IEnumerator<List<FacebookUser>> LoadFacebookFriendsAsync()
        {
            if (!FacebookService.IsLoggedIn())
            {
                return Alsanor.Coroutines.Coroutines.Yield(new List<FacebookUser>());
            }
            return FacebookService.LoadFacebookFriends()
                .ContinueWith(firstPage => FacebookService.FacebookFriends.Friends.ToList());
        }
    }
}
