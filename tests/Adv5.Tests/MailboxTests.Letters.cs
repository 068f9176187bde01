using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Services;
using Alsanor.UnityFramework.AdminTool;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The mailbox's letters and a visit to a friend's island, which need the island's and the
    /// mailbox's scenes.
    /// </summary>
    public partial class MailboxTests
    {
        [Fact]
        public void AFriendsIslandLoadsFromWhatTheFriendSaved()
        {
            // The friend builds a bench; the player, on another game, travels there from the island.
            var friend = StartAtHomeAfterAFriendSaved(() =>
            {
                var bench = IsoItemStateHelper.CreateIsoItemFromConfig(Get<IsoItemConfigService>().GetConfig("1").Value, new IntVector(50, 50), Get<IsoItemConfigService>());
                bench.Level = 1;
                Get<IGameStateService>().Save(() => Get<IsoItemStateService>().Add(bench));
            });
            var loader = Get<SceneLoader>();
            Run(injectionService.Inject(new LoadFriendIslandCommand(friend, "friends_list")).Execute());

            var island = loader.GetLoadedController<FriendsIslandController>();
            Assert.NotNull(island);
            Assert.Null(loader.GetLoadedController<IslandController>());
            Assert.Equal(friend, Get<VisitFriendsStateService>().FriendSbsId);
            var shown = Assert.Single(island.IsoItems, item => item.Id == "1");
            Assert.Equal(new IntVector(50, 50), shown.Origin);
            Assert.Same(shown, Get<GridMap>().IsoItemAt(new IntVector(50, 50)));
            Assert.NotNull(Get<IsoItemViewControllerService>().GetViewController(shown));
            Assert.True(loader.GetLoadedController<FriendsIslandUIController>().SceneRoot.gameObject.activeSelf);
            // The player's own island keeps its items.
            Assert.DoesNotContain(Get<IsoItemStateService>().PlayerNonStaticIsoItems, item => item.Id == "1");

            // Home again: the player's island, the visit over.
            Run(island.GoHome());
            Assert.NotNull(loader.GetLoadedController<IslandController>());
            Assert.Null(loader.GetLoadedController<FriendsIslandController>());
            Assert.False(Get<VisitFriendsStateService>().IsVisitingAFriend());
        }

        [Fact]
        public void TheVisitFriendsTutorialGoesOnOnTheFriendsIsland()
        {
            // The tutorial's character has an island on the server; the player is at home.
            var friend = StartAtHomeAfterAFriendSaved(() => { });
            var loader = Get<SceneLoader>();

            // The tutorial's visit: the friend's island goes on with the tutorial's next step.
            Get<TutorialStateService>().LoadVisitFriendTutorialOnRemoteIsland = true;
            Run(injectionService.Inject(new LoadFriendIslandCommand(friend, "friends_list")).Execute());
            var step = Get<LocalisationService>().GetText("tutorial.visit_friends_place1");
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Tutorial.SpeechBubbleController>()?.SceneRoot.Text.text == step, 300));
            Assert.False(Get<TutorialStateService>().LoadVisitFriendTutorialOnRemoteIsland);
        }

        /// <summary>
        /// The friend's game saves her island (after build) on the game server; the player, on
        /// another game, is on the island, the boot's loading screen and blur loaded.
        /// </summary>
        private string StartAtHomeAfterAFriendSaved(System.Action build)
        {
            var friend = StartGame();
            build();
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            SBS.Authentication.Logout();
            StartGame();
            var loader = Get<SceneLoader>();
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            Run(loader.Load<BlurController>(typeof(BlurRoot)));
            Run(loader.Load<IslandController>(typeof(IslandRoot), LoadSceneMode.Single, false));
            return friend;
        }

        [Fact]
        public void TwoAdminLettersAreOpenedOneAfterTheOtherAndTheirRewardsReachThePlayerOnce()
        {
            StartGame();
            var currency = Get<CurrencyStateService>();
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);

            // The admin tool's commands, as the start applies them, leave two letters in the mailbox.
            foreach (var (uuid, amount) in new[] { ("gift-1", 500), ("gift-2", 300) })
            {
                var command = injectionService.Inject(new AddCurrencyMailboxAdminCommand
                {
                    Name = "AddCurrencyMailbox", Uuid = uuid, Type = CurrencyType.Coins, Amount = amount
                });
                command.Execute();
                Assert.True(command.Success);
            }

            // The island's load fetches the mail: the letters are in the mailbox.
            var loader = Get<SceneLoader>();
            LoadIsland();
            var mailbox = Get<MailboxStateService>();
            var letters = mailbox.GetInboxMessages();
            Assert.Equal(2, letters.Count);
            Assert.All(letters, letter => Assert.IsType<AddCurrencyMailboxAdminMessage>(letter));

            // The mailbox opened from the island (the tooltip of its unread letters).
            var tooltip = Object.FindObjectsOfType<MailboxTooltipView>()
                .Single(view => view.GetType() == typeof(MailboxTooltipView) && view.name.EndsWith("(Clone)") && view.gameObject.activeInHierarchy);
            Assert.True(UnityEngine.EventSystems.EventSystem.Tap(tooltip.MessageButton.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<MailboxController>() != null
                && loader.GetLoadedController<MailboxController>().IsInitialized, 600));
            var mailboxController = loader.GetLoadedController<MailboxController>();
            var receiver = mailboxController.SceneRoot.TouchInteractionReceiver;
            Engine.RunFrames(90); // the stack slides in first, and a tap while it scrolls is none

            // A drag up of half the screen brings the second envelope to the stack's front (a step of the stack is 0.19 of
            // its clip's 2.82 s, times the scale, 1.25, and a scroll unit 2463 pixels of drag through the UI camera), and a
            // tap there opens its letter (the list's raycast finds the front envelope before the others behind it and the
            // island's objects).
            var front = Get<UICameraService>().UICamera.WorldToScreenPoint(Vector3.zero);
            receiver.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = front });
            receiver.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = front, delta = new Vector2(0, 1000) });
            receiver.OnEndDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = front });
            Engine.RunFrames(90);
            receiver.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null) { position = front });
            Assert.True(Engine.RunUntil(() => mailboxController.GetCurrentMessage() == letters[1], 60));
            Run(letters[1].OnConfirmCallback(Vector3.zero));
            Assert.Equal(coins + 300, currency.GetUsersAmountOfType(CurrencyType.Coins));

            // Back at the stack, the first letter is at its front, and opened in turn.
            Assert.True(Engine.RunUntil(() => mailbox.GetInboxMessages().Count == 1, 300));
            Engine.RunFrames(90);
            receiver.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null) { position = front });
            Assert.True(Engine.RunUntil(() => mailboxController.GetCurrentMessage() == letters[0], 60));
            Run(letters[0].OnConfirmCallback(Vector3.zero));

            // Each paid once, and the letters are gone: from the inbox and from the saved state, so the next reading of
            // the admin letters finds nothing to claim.
            Assert.Equal(coins + 800, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.False(mailbox.HasUnreadMessages());
            Assert.DoesNotContain(mailbox.State.Messages, message => message.Id.StartsWith("gift-"));
            mailbox.FetchAdminMessages();
            Assert.Empty(mailbox.GetInboxMessages());
            Assert.Equal(coins + 800, currency.GetUsersAmountOfType(CurrencyType.Coins));
        }

        [Fact]
        public void AnAdminCommandWithoutItsArgumentsLeavesNoLetter()
        {
            StartGame();
            var mailbox = Get<MailboxStateService>();

            // A command the server sent under an unknown name becomes an unsupported placeholder
            // letter with no reward, and a command that failed to read leaves no letter at all.
            var unknown = injectionService.Inject(new AddCurrencyMailboxAdminCommand { Name = "Unknown", Uuid = "u-1", Amount = 5 });
            unknown.Execute();
            var failed = new global::Alsanor.Adv5.Services.NullAdminToolCommand { Uuid = "n-1" };
            failed.Execute();

            Assert.True(unknown.Success);
            Assert.False(failed.Success);
            mailbox.FetchAdminMessages();
            var letter = Assert.Single(mailbox.GetInboxMessages());
            Assert.Empty(letter.Rewards);
            Assert.DoesNotContain(mailbox.State.Messages, message => message.Id == "n-1");
        }
    }
}
