using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// Visiting friends: the friends list, a friend's island with its shrub shop, and the shrub
    /// that the friend then finds on her own island.
    /// </summary>
    public partial class SocialTests
    {
        [Fact]
        public void AFriendsCardLeadsToHerIslandWhereAShrubIsGivenThatSheClears()
        {
            // The friend's game saves her profile with her state and joins her language's peer group.
            var friend = StartGame();
            var friendCredentials = File.ReadAllText(CredentialsFile);
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            Get<PeerGroupService>().Init();
            Assert.True(Engine.RunUntil(() => Get<PeerGroupService>().GroupId != string.Empty, 300));
            var friendName = Get<PlayerProfileStateService>().State.JuneName;

            // The player, on another game, opens the friends list from the island as the boat does.
            // The operator runs the loyalty card: a stamp a shrub given, three for 20 energy.
            SBS.Authentication.Logout();
            var player = StartGame("{\"feature_switches\": {\"shrub_loyalty_card\": true}, \"visit_friends\": [{\"shrubs\": [{}],"
                + " \"loyalty\": [{\"req\": 3, \"reward\": {\"type\": \"energy\", \"amount\": 20}}]}]}");
            var loader = Get<SceneLoader>();
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            LoadIsland();
            injectionService.Inject(new OpenFriendsListPopupCommand()).Execute();
            Shown<FriendsListPopupRoot>();
            var card = Assert.Single(loader.GetLoadedController<FriendsListPopupController>().Cards);
            Assert.Equal(friendName, card.View.NameText.text);
            Assert.Equal("1", card.View.LevelText.text);

            Assert.True(EventSystem.Tap(card.View.VisitButton.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<FriendsIslandController>() != null
                && loader.GetLoadedController<FriendsIslandUIController>() != null, 600));
            Assert.Equal(friend, Get<VisitFriendsStateService>().FriendSbsId);

            // The shrub shop's first shrub, placed where the placement starts, is the loyalty card's first stamp.
            Assert.True(EventSystem.Tap(loader.GetLoadedController<FriendsIslandUIController>().SceneRoot.ShrubShopButton.gameObject));
            var shop = Shown<ShrubShopV2Root>();
            var buy = shop.ContainerScrollRect.content.GetComponentsInChildren<ShrubShopCardView>().First().ButtonCardView.BuyButton;
            Assert.True(EventSystem.Tap(buy.gameObject));
            var placing = Get<IsoItemInteractionService>().GetSelected();
            Assert.Equal(IsoItemCategory.Shrub, placing.Config.Category);
            Assert.True(EventSystem.Tap(loader.GetLoadedController<IslandContextMenuController>().SceneRoot.PlacementView.ConfirmButton.gameObject));
            Engine.RunFrames(30);
            Assert.True(Get<VisitFriendsStateService>().GetCurrentPlacedShrub(friend).HasValue);
            Assert.Equal(1, Get<VisitFriendsStateService>().State.LoyaltyProgress);
            Assert.Equal(1, Get<AccomplishmentsStateService>().GetTotalGiftedShrubs());

            // At her next arrival the shrub stands on her island; its menu clears it, for the hearts it cost.
            File.WriteAllText(CredentialsFile, friendCredentials);
            StartGame();
            Run(Get<SceneLoader>().Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            injectionService.Inject(new InitUICameraCommand(new GameObject("UICamera").AddComponent<Camera>())).Execute();
            LoadIsland();
            var shrub = Assert.Single(Get<IsoItemStateService>().PlayerNonStaticIsoItems, item => item.SenderId == player);
            var currency = Get<CurrencyStateService>();
            var hearts = currency.GetUsersAmountOfType(CurrencyType.Tips);
            injectionService.Inject(new SelectionCommand(shrub)).Execute();
            var menu = Get<SceneLoader>().GetLoadedController<IslandContextMenuController>().SceneRoot.ClearShrubsView;
            Assert.True(menu.gameObject.activeInHierarchy);
            Assert.True(EventSystem.Tap(menu.ClearButton.gameObject));
            Engine.RunFrames(30);
            Assert.DoesNotContain(shrub, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            Assert.Equal(hearts + shrub.Config.Cost.Amount, currency.GetUsersAmountOfType(CurrencyType.Tips));

            // The hearts fly to the HUD's counter, which then shows the saved amount without a reload.
            var counter = Get<SceneLoader>().GetLoadedController<HudController>().SceneRoot.Groups.First(group => group.Type == HudGroupType.Island).HeartsHud.AmountText;
            Assert.True(Engine.RunUntil(() => counter.text == (hearts + shrub.Config.Cost.Amount).ToString(), 300));
        }
    }
}
