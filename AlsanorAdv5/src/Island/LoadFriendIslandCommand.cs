using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Travels to a friend's island: the travel screen shows while the friend's saved game state
    /// is read from the game server, the friend's island replaces the current scene and is built
    /// from that state. A friend without a saved state is not visited.
    /// </summary>
    public class LoadFriendIslandCommand : ICommandAsync
    {
        private readonly string friendSbsUserId;
        private readonly string source;

        private readonly NLog.Log Log = NLog.Log.Logger<LoadFriendIslandCommand>();

        public LoadFriendIslandCommand(string friendSbsUserId, string source)
        {
            this.friendSbsUserId = friendSbsUserId;
            this.source = source;
        }

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public LoadingController LoadingController { private get; set; }
        [Inject] public IPersistenceStoreProxy PersistenceStoreProxy { private get; set; }
        [Inject] public VisitFriendsStateService VisitFriendsStateService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }

        public IEnumerator Execute()
        {
            if (string.IsNullOrEmpty(friendSbsUserId))
            {
                Log.Warn("no friend to visit");
                return Coroutines.Coroutines.Empty();
            }

            // The friend is set first, so the travel screen shows the friend's name.
            var visitedBefore = VisitFriendsStateService.FriendSbsId;
            var homeRootType = GetHomeRootType();
            VisitFriendsStateService.StartVisit(friendSbsUserId, null);
            return InjectionService.Inject(new ShowVisitFriendLoadingScreenCommand()).Execute()
                .ContinueWith(() => PersistenceStoreProxy.LoadRemoteGameState(friendSbsUserId))
                .ContinueWith(friendGameState => friendGameState.HasValue
                    ? ShowFriendsIsland(friendGameState.Value, homeRootType)
                    : StayWhereThePlayerIs(visitedBefore))
                .ContinueWith(() => LoadingController.Hide());
        }

        private IEnumerator ShowFriendsIsland(GameState friendGameState, System.Type homeRootType)
        {
            VisitFriendsStateService.StartVisit(friendSbsUserId, friendGameState);
            Track();
            // Loaded without its Init, which needs the friend's state first.
            return SceneLoader.Load<FriendsIslandController>(typeof(FriendsIslandRoot), LoadSceneMode.Single, true)
                .ContinueWith(controller => controller.ShowIsland(friendGameState, homeRootType));
        }

        /// <summary>
        /// Where the player goes back to: from a friend's island, the home that visit came from;
        /// else the scene shown now, the first loaded that the boot did not keep (sub-scenes load
        /// after their parent).
        /// </summary>
        private System.Type GetHomeRootType()
        {
            var friendsIsland = SceneLoader.GetLoadedController<FriendsIslandController>();
            if (friendsIsland != null)
            {
                return friendsIsland.HomeRootType;
            }

            var current = SceneLoader.GetLoadedControllers()
                .Select(controller => controller.GetSceneRoot())
                .FirstOrDefault(root => root != null && root.gameObject.scene.name != "DontDestroyOnLoad");
            return current != null ? current.GetType() : null;
        }

        /// <summary>
        /// The player stays on the island shown before: at home, or with the friend visited
        /// before.
        /// </summary>
        private IEnumerator StayWhereThePlayerIs(string visitedBefore)
        {
            Log.Warn("friend {0} has no saved island", friendSbsUserId);
            if (string.IsNullOrEmpty(visitedBefore))
            {
                VisitFriendsStateService.EndVisit();
            }
            else
            {
                VisitFriendsStateService.StartVisit(visitedBefore, null);
            }
            return Coroutines.Coroutines.Empty();
        }

        private void Track()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("user_action", "visit");
            parameters.SafeAdd("friend_id", friendSbsUserId);
            parameters.SafeAdd("stype", source);
            TrackingService.Track("visit_friends", parameters);
        }
    }
}
