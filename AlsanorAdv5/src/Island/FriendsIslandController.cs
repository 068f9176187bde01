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
    /// A friend's island, built from the game state the friend saved on the game server: the
    /// friend's items (with the shrubs visitors gave, once the friend's game placed them), and
    /// the shrub the player placed there during its cooldown, which the friend's saved state has
    /// only once the friend's game read the player's message. The island's own scenes
    /// (isometry, construction, context menu) show it with the island services the visit binds
    /// (FriendIslandContext); the friend's UI replaces the player's. The scene loads without its
    /// Init: ShowIsland gives the friend's state, then initialises it.
    /// </summary>
    public class FriendsIslandController : SceneController<FriendsIslandController, FriendsIslandRoot, FriendIslandContext>
    {
        [Inject]
        public GridMap GridMap { private get; set; }

        [Inject]
        public IsoItemViewFactory IsoItemViewFactory { private get; set; }

        [Inject]
        public IslandViewConfigService IslandViewConfigService { private get; set; }

        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public StaticIsoItemFactory StaticIsoItemFactory { private get; set; }

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        [Inject]
        public LoadingController LoadingController { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        private IslandId island;

        /// <summary>
        /// The items shown on the friend's island.
        /// </summary>
        public List<IsoItemState> IsoItems { get; private set; } = new List<IsoItemState>();

        /// <summary>
        /// The root of the scene the visit started from, which GoHome loads again.
        /// </summary>
        public System.Type HomeRootType { get; private set; }

        public IEnumerator ShowIsland(GameState friendGameState, System.Type homeRootType)
        {
            HomeRootType = homeRootType;
            var user = friendGameState.UserState;
            island = user.IslandState.CurrentIsland;
            IsoItems = user.IsoItemState.Where(isoItem => isoItem != null).ToList();
            var placedByPlayer = VisitFriendsStateService.GetCurrentPlacedShrub(VisitFriendsStateService.FriendSbsId);
            var playerSbsUserId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
            if (placedByPlayer.HasValue && !IsoItems.Any(isoItem => isoItem.Id == placedByPlayer.Value.Id && isoItem.SenderId == playerSbsUserId))
            {
                IsoItems.Add(placedByPlayer.Value);
            }

            foreach (var isoItem in IsoItems.Where(isoItem => isoItem.Config == null))
            {
                IsoItemStateHelper.AssignConfigs(isoItem, IsoItemConfigService);
            }
            // Items whose config this version doesn't know are left out.
            IsoItems.RemoveAll(isoItem => isoItem.Config == null);
            // The regions the friend has not unlocked yet stay under their clouds.
            IsoItems.AddRange(StaticIsoItemFactory.CreateUnlockedRegions(IsoItems));
            return Init();
        }

        public override IEnumerator Init()
        {
            IslandViewConfigService.Init(SceneRoot.IslandViewConfig);
            InjectionService.Inject(new InitGridmapCommand(island)).Execute();
            GridMap.Init(IsoItems);
            return base.Init();
        }

        public override IEnumerator ChildrenInitialized()
        {
            foreach (var isoItem in IsoItems)
            {
                IsoItemViewFactory.Create(isoItem);
            }

            // The visit-friends tutorial's visit goes on here, and shows the friend's UI itself.
            if (TutorialStateService.LoadVisitFriendTutorialOnRemoteIsland)
            {
                InjectionService.Inject(new StartVisitFriendsTutorialCommand()).Execute();
            }
            else
            {
                InjectionService.Inject(new DisplayFriendsIslandUICommand()).Execute();
            }
            return base.ChildrenInitialized();
        }

        /// <summary>
        /// Ends the visit and goes back to the scene it started from (the player's island) behind
        /// the travel-home screen.
        /// </summary>
        public IEnumerator GoHome()
        {
            return InjectionService.Inject(new ShowVisitFriendLoadingScreenCommand(true)).Execute()
                .ContinueWith(() => VisitFriendsStateService.EndVisit())
                .ContinueWith(() => SceneLoader.Load<ISceneController>(HomeRootType, LoadSceneMode.Single))
                .ContinueWith(() => LoadingController.Hide());
        }
    }
}
