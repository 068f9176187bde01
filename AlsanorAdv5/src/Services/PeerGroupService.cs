using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Alsanor.Adv5.Core;
using Alsanor.Core.Network;
using Alsanor.Coroutines;
using Alsanor.PeerGroups;
using Newtonsoft.Json;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The anonymous peer group (APG): the player registers with the server, which puts players
    /// of the same language into one group; the other members become the player's peer group
    /// friends. Each friend gets an avatar and a name picked from the SBS user id, so the same
    /// player looks the same on every device.
    /// </summary>
    public class PeerGroupService : IPeerGroupService
    {
        [Inject]
        public SocialUserFactory SocialUserFactory { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public FlowerStateService FlowerStateService { private get; set; }

        [Inject]
        public ProfileStateService ProfileStateService { private get; set; }

        readonly NLog.Log Log = NLog.Log.Logger<PeerGroupService>();

        private const string UsersPath = "/peergroups/v1/users";

        private PeerGroupResponse<PeerGroupUserData> group;

        public string GroupId
        {
            get { return group == null ? string.Empty : group.GroupId; }
        }

        /// <summary>
        /// Registers the player in the background; a failure only leaves the player without
        /// peer group friends until the next LoadFriends.
        /// </summary>
        public void Init()
        {
            RegisterPlayer().Catch(e => Log.Warn("peer group registration failed: {0}", e.Message)).Start();
        }

        /// <summary>
        /// The other members of the player's group. The player is registered first when the
        /// server does not know the player's group (yet).
        /// </summary>
        public IEnumerator<List<PeerGroupUser>> LoadFriends()
        {
            return GetPeerGroup<PeerGroupUserData>()
                .ContinueWith(response => response.Status == PeerGroupResponseStatus.Success
                    ? Coroutines.Coroutines.Yield(response)
                    : RegisterPlayer())
                .ContinueWith(response => CreateUsers(response));
        }

        /// <summary>
        /// Sends the player's progress to the group, registering again if the server lost it.
        /// </summary>
        public void UpdatePlayerProgress()
        {
            UpdateUserData(CreateUserData())
                .ContinueWith(status => status == PeerGroupResponseStatus.UnregisteredOrUserChangedGroup
                    ? (IEnumerator)RegisterPlayer()
                    : Coroutines.Coroutines.Empty())
                .Catch(e => Log.Warn("peer group update failed: {0}", e.Message))
                .Start();
        }

        public IEnumerator<PeerGroupResponse<T>> Register<T>(Dictionary<string, string> groupByData, T userData, int timeout = 10)
        {
            var body = new Dictionary<string, object> { { "group_by", groupByData }, { "user_data", userData } };
            return Send(HttpMethod.POST, JsonConvert.SerializeObject(body), timeout)
                .ContinueWith(response => ReadGroup<T>(response, response.StatusCode == HttpStatusCode.OK
                    ? PeerGroupResponseStatus.AlreadyRegistered
                    : PeerGroupResponseStatus.Success));
        }

        public IEnumerator<PeerGroupResponse<T>> GetPeerGroup<T>(int timeout = 10)
        {
            return Send(HttpMethod.GET, null, timeout).ContinueWith(response => ReadGroup<T>(response, PeerGroupResponseStatus.Success));
        }

        public IEnumerator<PeerGroupResponseStatus> UpdateUserData<T>(T userData, int timeout = 10)
        {
            return Send(HttpMethod.PUT, JsonConvert.SerializeObject(userData), timeout).ContinueWith(response => StatusOf(response, PeerGroupResponseStatus.Success));
        }

        private IEnumerator<PeerGroupResponse<PeerGroupUserData>> RegisterPlayer()
        {
            var groupBy = new Dictionary<string, string> { { "language", LocalisationService.CurrentLanguage.ToIsoCode() } };
            return Register(groupBy, CreateUserData()).ContinueWith(response =>
            {
                if (response.Status != PeerGroupResponseStatus.Error)
                {
                    group = response;
                }
                return response;
            });
        }

        private PeerGroupUserData CreateUserData()
        {
            return new PeerGroupUserData { MaxFlowers = FlowerStateService.MaxFlowers };
        }

        /// <summary>
        /// The other members that have a public profile, each given it.
        /// </summary>
        private IEnumerator<List<PeerGroupUser>> CreateUsers(PeerGroupResponse<PeerGroupUserData> response)
        {
            var me = Authentication.GetUserContext().user_id;
            var users = new List<PeerGroupUser>();
            return ProfileStateService.LoadProfiles(null, response.Users.Keys.Where(id => id != me).ToArray())
                .ContinueWith(profiles =>
                {
                    IEnumerator chain = Coroutines.Coroutines.Empty();
                    foreach (var profile in profiles)
                    {
                        var id = profile.SbsUserId;
                        var state = profile.ProfileState;
                        chain = chain.ContinueWith(() => SocialUserFactory
                            .CreatePeerGroupUser(id, Pick(id, 7, SocialUserFactory.PeerAvatarsCount), Pick(id, 31, SocialUserFactory.PeerNamesCount))
                            .ContinueWith((PeerGroupUser user) =>
                            {
                                // The peer group knows its members by SBS user id.
                                user.SetSbsUserId(id);
                                user.SetProfileState(state);
                                users.Add(user);
                            }));
                    }
                    return chain;
                })
                .ContinueWith(() => users);
        }

        /// <summary>
        /// A number below count that depends only on the id, unlike string.GetHashCode, which
        /// differs between runs.
        /// </summary>
        private static int Pick(string id, int seed, int count)
        {
            if (count <= 0)
            {
                return 0;
            }
            int hash = seed;
            foreach (var c in id)
            {
                hash = unchecked(hash * 31 + c);
            }
            return (hash & int.MaxValue) % count;
        }

        private static PeerGroupResponse<T> ReadGroup<T>(SbsResponse response, PeerGroupResponseStatus success)
        {
            var status = StatusOf(response, success);
            var result = status == success && !string.IsNullOrEmpty(response.BodyString)
                ? JsonConvert.DeserializeObject<PeerGroupResponse<T>>(response.BodyString)
                : new PeerGroupResponse<T>();
            result.Status = status;
            return result;
        }

        private static PeerGroupResponseStatus StatusOf(SbsResponse response, PeerGroupResponseStatus success)
        {
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return PeerGroupResponseStatus.UnregisteredOrUserChangedGroup;
            }
            return response.HasError() ? PeerGroupResponseStatus.Error : success;
        }

        private IEnumerator<SbsResponse> Send(HttpMethod method, string body, int timeout)
        {
            var request = new SbsRequest
            {
                Method = method,
                Path = UsersPath,
                Body = body,
                UserContext = Authentication.GetUserContext(),
                UseSignature = true,
                TimeoutInSeconds = timeout
            };
            return Networking.Send(request);
        }
    }
}
