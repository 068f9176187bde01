/*
 * Exercises the cafe and the game's other social features end to end on a started game. It covers
 * the bar and its tabs, received drinks and their expiry, the paid skip of the drinks cooldown,
 * and hearts and the HUD counter. It also covers the activity log, the Facebook connect reminder,
 * reporting a player, drinks and hearts over the real-time message service, renaming and the club
 * creation wizard. Several tests play two players on one machine: each player's credentials file
 * is saved and written back before StartGame, which then starts the game as that player. Popups
 * are awaited with Shown, which returns a root only once it is active and has had frames to
 * settle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FacebookConnect;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Adv5.Start;
using Alsanor.Coroutines;
using Alsanor.Services;
using Facebook.Unity;
using SbsStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;
using PubSubSettings = Alsanor.PubSub.PubSubSettings;

namespace Adv5.Tests
{
    /// <summary>
    /// The cafe's screen, drinks and hearts over the real-time message service, the player's name
    /// and the Facebook connect reminder.
    /// </summary>
    public partial class SocialTests
    {
        [Fact]
        public void TheCafeOpensOnTheBarItsTabsSwitchScreensAndItsCloseButtonLeaves()
        {
            StartGame();
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            // Both cafe drink tutorials are marked seen in one Save before the cafe opens, so that
            // neither is part of its opening.
            Get<IGameStateService>().Save(() =>
            {
                Get<TutorialStateService>().SetHasSeenCafeReceivedDrinksTutorial();
                Get<TutorialStateService>().SetHasSeenCafeGiftDrinksTutorial();
            });

            // As the island's cafe button opens it.
            var closed = false;
            CafeController cafe = null;
            // The load callback keeps the controller for the taps below and returns its Init
            // routine. That routine opens the Bar screen and sets closed once the cafe is left.
            Run(Get<PopupLoader>().Load<CafeRoot, CafeController>(true, controller =>
            {
                cafe = controller;
                return controller.Init(CafeScreenType.Bar, () => closed = true);
            }));
            // Thirty frames let the bar screen appear before it is looked up.
            Engine.RunFrames(30);
            var bar = UnityEngine.Object.FindObjectOfType<BarRoot>();
            Assert.True(bar.gameObject.activeInHierarchy);

            Assert.True(EventSystem.Tap(cafe.SceneRoot.LeaguesTab.Button.gameObject));
            Engine.RunFrames(30);
            Assert.True(UnityEngine.Object.FindObjectOfType<LeaguesRoot>().gameObject.activeInHierarchy);
            // After the tab switch the bar is no longer active.
            Assert.False(bar.gameObject.activeInHierarchy);

            Assert.True(EventSystem.Tap(cafe.SceneRoot.CloseButton.gameObject));
            Engine.RunFrames(30);
            Assert.True(closed);
            // A destroyed root compares equal to null in Unity, hence the null check before
            // activeInHierarchy.
            Assert.False(cafe.SceneRoot != null && cafe.SceneRoot.gameObject.activeInHierarchy);
        }

        [Fact]
        public void ADrinkShownAgainFromTheSavedStateCountsDownAndLeavesTheTrayAtItsExpiry()
        {
            StartGame();
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            Get<IGameStateService>().Save(() =>
            {
                Get<TutorialStateService>().SetHasSeenCafeReceivedDrinksTutorial();
                Get<TutorialStateService>().SetHasSeenCafeGiftDrinksTutorial();
                // The expiry is 10 seconds after the scheduler's current time, so the scheduler's
                // clock, not wall time, drives this drink's timer.
                Get<BarStateService>().AddReceivedDrink("friend", new DrinkMessageData { Id = "drink-3", DrinkType = "1", ExpirationDate = Get<IScheduler>().UtcNow.AddSeconds(10) });
            });

            // The bar rebuilds the saved drink as the cafe opens: its timer counts, and at its expiry it goes.
            Run(Get<PopupLoader>().Load<CafeRoot, CafeController>(true, controller => controller.Init(CafeScreenType.Bar, () => { })));
            var parent = UnityEngine.Object.FindObjectOfType<BarRoot>().ReceivedDrinksParent;
            var drink = Assert.Single(parent.GetComponentsInChildren<ReceivedDrinkView>());
            // Advancing the scheduler 2 seconds shows a running timer. Ten more, 12 in all, passes
            // the 10-second expiry, and the view must then leave the tray.
            Get<IScheduler>().Update(2);
            Assert.NotEqual(string.Empty, drink.TimerTxt.text);
            Get<IScheduler>().Update(10);
            Assert.True(Engine.RunUntil(() => parent.GetComponentsInChildren<ReceivedDrinkView>().Length == 0, 300));
        }

        [Fact]
        public void SkippingTheDrinksWaitPaysItsDiamondsAndRefillsTheDrinksInOneSave()
        {
            var user = StartGame();
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            var bar = Get<BarStateService>();
            Get<IGameStateService>().Save(() =>
            {
                Get<TutorialStateService>().SetHasSeenCafeReceivedDrinksTutorial();
                Get<TutorialStateService>().SetHasSeenCafeGiftDrinksTutorial();
                // Sending a full refill's worth with the refill stamped now leaves no drinks to
                // send, which is the wait the skip pays for.
                bar.State.DrinksSent = Get<CafeConfigService>().GetDrinksPerRefill();
                bar.State.LastRefillAt = Get<IScheduler>().UtcNow;
            });
            Run(Get<PopupLoader>().Load<CafeRoot, CafeController>(true, controller => controller.Init(CafeScreenType.Bar, () => { })));
            Engine.RunFrames(30);
            Assert.False(bar.CanSendDrinks());
            // The balance and the price are read before the skip so that the next start can be
            // compared against them.
            var diamonds = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Diamonds);
            var cost = Get<CafeConfigService>().GetDrinkCooldownSkipCost();

            Run(injectionService.Inject(new SkipDrinkCooldownCommand(cost)).Execute());
            Engine.RunFrames(30);

            // The next start finds both the payment and the refill.
            Assert.Equal(user, StartGame());
            Assert.Equal(diamonds - cost.Amount, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Diamonds));
            Assert.True(Get<BarStateService>().CanSendDrinks());
        }

        [Fact]
        public void AFriendsHeartsForADrinkAreCollectedAndTheHudsHeartsCountShowsThem()
        {
            // The player's gifted drink, which a friend has thanked with 3 hearts.
            var player = StartGame();
            // The UI camera is set up before the HUD and the additive DooberUI scene that the
            // hearts fly through.
            injectionService.Inject(new InitUICameraCommand(new GameObject("UICamera").AddComponent<Camera>())).Execute();
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            Run(Get<SceneLoader>().Load<DooberUIController>(typeof(DooberUIRoot), UnityEngine.SceneManagement.LoadSceneMode.Additive));
            var hud = Get<SceneLoader>().GetLoadedController<HudController>();
            // The cafe group is displayed so that its hearts counter is the one checked below.
            hud.Display(HudGroupType.Cafe);
            var bar = Get<BarStateService>();
            Get<IGameStateService>().Save(() =>
            {
                // The gifted drink and the friend's heart share the id drink-7, which ties the 3
                // hearts to that drink.
                bar.AddGiftedDrink(player, new DrinkMessageData { Id = "drink-7", DrinkType = "1", ExpirationDate = Start.AddDays(1) });
                bar.AddReceivedHeart("friend", new HeartMessageData { Id = "drink-7", Amount = 3 });
            });
            // Hearts are counted in the Tips currency; the balance before collecting is the
            // baseline.
            var hearts = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Tips);

            // The hearts fly to the HUD's counter, which shows them on their arrival.
            injectionService.Inject(new CollectHeartsCommand(Vector3.zero)).Execute();
            // The balance rises as soon as the command runs, while the counter's text catches up
            // only after the flight, hence RunUntil for the text.
            Assert.Equal(hearts + 3, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Tips));
            var counter = hud.SceneRoot.Groups.First(group => group.Type == HudGroupType.Cafe).HeartsHud.AmountText;
            Assert.True(Engine.RunUntil(() => counter.text == (hearts + 3).ToString(), 300));
        }

        [Fact]
        public void ARoundOfDrinksThatRanOutShowsInTheSendersActivityLog()
        {
            StartGame();
            // The log service is initialised before anything is sent or read.
            Get<ActivityLogService>().Init();
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            var bar = Get<BarStateService>();
            Run(injectionService.Inject(new SendRoundOfDrinksCommand("1", bar.GetDrinkCost())).Execute());

            // A day later the round has run out: the start's log of finished drinks writes its entry.
            Get<IScheduler>().Init(Start.AddDays(2));
            bar.ScheduleLogFinishDrinks();
            // The entry's push reaches the server on its own time: the log is read again until it is there.
            var log = Get<ActivityLogService>();
            // Up to 30 tries, each running 10 frames and then reading the log again. The loop
            // stops as soon as a DrinkFinishedLogEntry is there.
            for (var tries = 0; tries < 30 && !log.HasMessage(message => message.Content is DrinkFinishedLogEntry); tries++)
            {
                Engine.RunFrames(10);
                Run(log.UpdateLogs());
            }
            Run(Get<PopupLoader>().Load<CafeRoot, CafeController>(true, controller => controller.Init(CafeScreenType.Log, () => { })));
            Engine.RunFrames(30);

            // Inactive views are skipped, and exactly one active entry must be shown.
            var entry = UnityEngine.Object.FindObjectsOfType<DrinkFinishedMessageView>().Single(view => view.gameObject.activeInHierarchy);
            // The entry's text is the activity log key as it stands.
            Assert.Equal("activity_log.message.drink_finished", entry.MessageText);
        }

        [Fact]
        public void TheConnectReminderStartsTheFacebookLoginFromItsConnectButton()
        {
            // FB is reset and its login is made to fail with this message, so the connect button
            // leads to the error popup.
            FB.StandInReset();
            FB.StandInLoginError = "Facebook could not be reached";
            StartGame();
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            var facebook = Get<SocialStateService>().FacebookStateService;

            // Triggering the reminder shows the popup and counts one display, after which the next
            // reminder is held back.
            injectionService.Inject(new FacebookConnectPopupTrigger()).Trigger();
            var popup = Shown<FacebookConnectPopupRoot>();
            Assert.Equal(1, facebook.State.FbConnectDisplayedCount);
            Assert.False(facebook.ShouldRemindFacebookConnect(), "the next reminder waits");

            // The login fails: it ends on the error popup.
            Assert.True(EventSystem.Tap(popup.ConnectButton.gameObject));
            // The error popup is awaited and dismissed with its OK button.
            Assert.True(EventSystem.Tap(Shown<FacebookConnectErrorPopupRoot>().OkayButton.gameObject));
            Engine.RunFrames(30);
            Assert.False(popup.gameObject.activeInHierarchy);
            Assert.False(Get<IFacebookService>().IsLoggedIn());
            // The popup was left through the error path rather than closed, so the closed count
            // stays 0.
            Assert.Equal(0, facebook.State.FbConnectClosedCount);
        }

        [Fact]
        public void AReportConfirmedInThePopupBlocksThePlayerAndReachesTheirQueue()
        {
            var reported = StartGame();
            // The reported player's credentials are kept for later. Logging out lets the next
            // StartGame create a second player, the reporter.
            var reportedCredentials = File.ReadAllText(CredentialsFile);
            SBS.Authentication.Logout();
            var reporter = StartGame();
            // The confirmation is a GenericPopupRoot, so its backgrounds and the blur controller
            // are set up before it opens.
            GiveGenericPopupsTheirBackgrounds();
            Run(injectionService.Inject(new InitBlurControllerCommand()).Execute());
            // As the peer group service makes its members.
            var user = Run(Get<SocialUserFactory>().CreatePeerGroupUser(reported, 1, 1));
            // The user is given the reported player's id so that the report names that player.
            user.SetSbsUserId(reported);

            // Closing the confirmation reports no one.
            var report = Coroutines.Start(injectionService.Inject(new TryReportUserCommand(user)).Execute());
            Assert.True(EventSystem.Tap(Shown<GenericPopupRoot>().CloseButton.gameObject));
            Assert.True(Engine.RunUntil(() => report.IsCompleted, 300));
            Assert.False(Get<PlayerProfileStateService>().IsRemoteUserReported(reported));

            report = Coroutines.Start(injectionService.Inject(new TryReportUserCommand(user)).Execute());
            Assert.True(EventSystem.Tap(Shown<GenericPopupRoot>().ConfirmButton.gameObject));
            Assert.True(Engine.RunUntil(() => report.IsCompleted, 300));
            Assert.True(Get<PlayerProfileStateService>().IsRemoteUserReported(reported));
            Engine.RunFrames(30);

            // Writing back the reported player's credentials makes the next start sign in as that
            // player, so the queue read below is theirs.
            File.WriteAllText(CredentialsFile, reportedCredentials);
            StartGame();
            var message = Assert.Single(Run(Get<MessageQueueService>().ReadLatest<ReportRemoteUserCommand.ReportData>("report_user")));
            // The single report in that queue names the reporter.
            Assert.Equal(reporter, message.Content.UserId);
        }

        /// <summary>The popup of that root once it is on screen.</summary>
        private static T Shown<T>() where T : UnityEngine.Component
        {
            T root = null;
            // The assignment inside the lambda keeps the last root found. If 300 frames pass
            // without it active, the message names the type.
            Assert.True(Engine.RunUntil(() => (root = UnityEngine.Object.FindObjectOfType<T>()) != null && root.gameObject.activeInHierarchy, 300), typeof(T).Name + " is not shown");
            // Fifteen more frames let the popup finish opening before the caller taps it.
            Engine.RunFrames(15);
            return root;
        }

        [Fact]
        public void ARoundOfDrinksArrivesInAClubMatesBarAndAHeartComesBack()
        {
            // A real-time message server is started and the settings point at its Url. The finally
            // block stops it and clears the endpoint whether the test passes or fails.
            SbsPubSubServer.Start(0);
            PubSubSettings.EndpointUrl = SbsPubSubServer.Url;
            try
            {
                var sender = StartGame();
                var senderCredentials = File.ReadAllText(CredentialsFile);
                // CostConfig.Empty makes creating the club cost nothing.
                Run(injectionService.Inject(new CreateClubCommand(new ClubCreationData { Name = "Cafe Regulars", Status = "open" }, CostConfig.Empty)).Execute());

                SBS.Authentication.Logout();
                var receiver = StartGame();
                var receiverCredentials = File.ReadAllText(CredentialsFile);
                // The second player finds the club by name among the en clubs and joins it, which
                // makes the two players club mates.
                var club = Run(Get<ClubsService>().GetClubsWithUsers(new List<string>(), "en")).Single(c => c.Name == "Cafe Regulars");
                Run(injectionService.Inject(new JoinClubCommand(club)).Execute());

                // The sender's first round of the refill is free and goes to every club mate.
                File.WriteAllText(CredentialsFile, senderCredentials);
                StartGame();
                var bar = Get<BarStateService>();
                // The first round after a refill costs 0; once it is sent, the next costs 5.
                Assert.Equal(0, bar.GetDrinkCost().Amount);
                Run(injectionService.Inject(new SendRoundOfDrinksCommand("1", bar.GetDrinkCost())).Execute());
                var gifted = bar.GetLastGiftedDrink();
                Assert.Equal("1", gifted.Data.DrinkType);
                Assert.Equal(5, bar.GetDrinkCost().Amount);

                // The club mate's real-time subscription brings the drink to the bar; a heart goes back.
                File.WriteAllText(CredentialsFile, receiverCredentials);
                StartGame();
                Subscribe(new InitPubSubDrinksCommand());
                // Pump gives the socket real time, up to 10 seconds, for the drink to arrive.
                Assert.True(Pump(() => Get<BarStateService>().GetDrinksCount() == 1));
                var received = Get<BarStateService>().GetReceivedDrinks().Single();
                Assert.Equal(sender, received.SenderId);
                Assert.Equal(gifted.Data.Id, received.Data.Id);
                Run(injectionService.Inject(new SendHeartForDrinkCommand(received)).Execute());
                // The service is disposed before switching players, so this player's connection
                // ends before the next start.
                Get<PubSubService>().Dispose();

                // The sender's bar takes the heart for the drink it gave.
                File.WriteAllText(CredentialsFile, senderCredentials);
                StartGame();
                Subscribe(new InitPubSubHeartsCommand());
                Assert.True(Pump(() => Get<BarStateService>().GetTotalReceivedHeartsCount() == 1));
                // The heart must come from the second player, the one who received the drink.
                Assert.Equal(receiver, Get<BarStateService>().State.ReceivedHearts.Single().SenderId);
                Get<PubSubService>().Dispose();
            }
            finally
            {
                SbsPubSubServer.Stop();
                PubSubSettings.EndpointUrl = null;
            }
        }

        /// <summary>The real-time service started as InitPubSubCommand does, then the channel's command.</summary>
        private void Subscribe(ICommand command)
        {
            // The service is started before the channel command runs.
            Get<PubSubService>().Init();
            injectionService.Inject(command).Execute();
        }

        /// <summary>Runs frames until done, giving the socket's threads real time between them.</summary>
        private static bool Pump(Func<bool> done, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            // Wall-clock time bounds the wait rather than a frame count, because messages arrive
            // on other threads; the 5 ms sleeps give those threads time.
            while (clock.Elapsed.TotalSeconds < seconds && !done())
            {
                Engine.Frame();
                Thread.Sleep(5);
            }
            // done is checked once more so that a result arriving right at the deadline still
            // counts.
            return done();
        }

        [Fact]
        public void ABannedNameIsRefusedAndOnlyTheFirstChangeIsFree()
        {
            StartGame();
            ShowDiamondsOnHud();
            var profile = Get<PlayerProfileStateService>();
            // A new player starts with one free change.
            Assert.True(profile.HasFreeNameChange());

            var popup = OpenNamePopup(profile);
            // This name contains the banned words set in OpenNamePopup, so the buy button is
            // disabled and the invalid text shows. The next name passes both the banned words and
            // the allowed letters.
            popup.SceneRoot.NameInputField.text = "Rotten Egg";
            Assert.False(popup.SceneRoot.BuyNameChangeButton.interactable);
            Assert.True(popup.SceneRoot.NameInvalidText.gameObject.activeSelf);
            popup.SceneRoot.NameInputField.text = "Marigold";
            Assert.True(popup.SceneRoot.BuyNameChangeButton.interactable);
            var diamonds = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Diamonds);
            Assert.True(EventSystem.Tap(popup.SceneRoot.BuyNameChangeButton.gameObject));
            Engine.RunFrames(30);
            Assert.Equal("Marigold", profile.State.JuneName);
            // The free change leaves the diamond balance unchanged.
            Assert.Equal(diamonds, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Diamonds));

            // The free change is used: the next one costs diamonds, and without them the name stays.
            Assert.False(profile.HasFreeNameChange());
            var price = Get<ConstantsConfigService>().PlayerProfileConstantsConfig.RenameCost;
            // The price must be above the balance for the second change to fail.
            Assert.True(price > diamonds);
            // Reopened after the free change, so OpenNamePopup asks for the configured price.
            popup = OpenNamePopup(profile);
            popup.SceneRoot.NameInputField.text = "Poppy";
            Assert.True(EventSystem.Tap(popup.SceneRoot.BuyNameChangeButton.gameObject));
            Engine.RunFrames(30);
            Assert.Equal("Marigold", profile.State.JuneName);

            // With the diamonds bought, the same popup takes the change and charges the price.
            Get<IGameStateService>().Save(() => Get<CurrencyStateService>().AddCurrency(new CostConfig { Amount = price, CurrencyType = CurrencyType.Diamonds }));
            Assert.True(EventSystem.Tap(popup.SceneRoot.BuyNameChangeButton.gameObject));
            Engine.RunFrames(30);
            Assert.Equal("Poppy", profile.State.JuneName);
            Assert.Equal(diamonds, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Diamonds));
        }

        /// <summary>
        /// The HUD with a diamond counter in its out-of-diamonds group, as the HUD's scene has it
        /// (the stand-in scene leaves the HUD's groups empty).
        /// </summary>
        private void ShowDiamondsOnHud()
        {
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            // The counter is built through injection and initialised before it is registered with
            // its view and group.
            var counter = injectionService.Inject(new CurrencyHudViewController(CurrencyType.Diamonds));
            counter.Init();
            Get<HudViewControllerService>().RegisterController(ResourceType.Diamond, counter, new GameObject("DiamondsHud").AddComponent<DiamondsHudView>(), HudGroupType.OutOfDiamonds);
        }

        /// <summary>
        /// The name popup as the profile opens it: free while a free change is left, else at the
        /// configured price in diamonds. Its banned words and letters are the scene's data.
        /// </summary>
        private PlayerProfileNameSelectionPopupController OpenNamePopup(PlayerProfileStateService profile)
        {
            var cost = new CostConfig
            {
                Amount = profile.HasFreeNameChange() ? 0 : Get<ConstantsConfigService>().PlayerProfileConstantsConfig.RenameCost,
                CurrencyType = CurrencyType.Diamonds
            };
            PlayerProfileNameSelectionPopupController popup = null;
            Run(Get<PopupLoader>().Load<PlayerProfileNameSelectionPopupRoot, PlayerProfileNameSelectionPopupController>(false, controller =>
            {
                popup = controller;
                // The word list and the allowed characters are set on the scene root before Show.
                controller.SceneRoot.BannedWords = new TextAsset("rotten;egg");
                controller.SceneRoot.SupportedCharacters = new TextAsset("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ ");
                // Show is started on its own with its errors caught. The callback returns an empty
                // routine, so the load completes without waiting for the popup to close.
                controller.Show(null, cost, profile.State.JuneName).StartAndCatch();
                return global::Alsanor.Coroutines.Coroutines.Empty();
            }));
            Engine.RunFrames(30);
            return popup;
        }

        [Fact]
        public void TheClubWizardCreatesTheClubFromItsRulesToItsConfirmation()
        {
            // The clubs' rules as published by default: creation from the first chapter on.
            StartGame();
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            injectionService.Inject(new OpenClubBrowserCommand()).Execute();
            var browser = Shown<ClubBrowserRoot>();
            // The create button is awaited because it may appear some frames after the browser is
            // shown.
            Assert.True(Engine.RunUntil(() => browser.CreateClubButton.gameObject.activeSelf, 300), "a player in no club may create one");

            Assert.True(EventSystem.Tap(browser.CreateClubButton.gameObject));
            // The rules, longer than their viewport (the scene's layout), are accepted once the
            // player has scrolled to their end.
            var info = Shown<ClubCreationInfoRoot>();
            // The scroll rect is wired to its content and viewport, and the content is made 2000
            // high so that it is taller than the viewport.
            info.ScrollRect.content = info.ContentContainer;
            info.ScrollRect.viewport = info.ContentParent;
            info.ContentContainer.sizeDelta = new Vector2(0f, 2000f);
            Engine.RunFrames(2);
            // The accept button stays disabled before any scrolling.
            Assert.False(info.AcceptButton.interactable);
            // A vertical normalized position of 0 is the bottom, so this scrolls to the end and
            // the accept button becomes interactable.
            info.ScrollRect.normalizedPosition = new Vector2(0.5f, 0f);
            Engine.RunFrames(2);
            Assert.True(info.AcceptButton.interactable);
            Assert.True(EventSystem.Tap(info.AcceptButton.gameObject));
            var essentials = Shown<ClubCreationEssentialsRoot>();
            // Next stays disabled until a name is entered.
            Assert.False(essentials.NextButton.interactable);
            essentials.NameInputField.text = "Night Owls";
            Assert.True(EventSystem.Tap(essentials.NextButton.gameObject));
            Assert.True(EventSystem.Tap(Shown<ClubCreationAvatarRoot>().NextButton.gameObject));
            Assert.True(EventSystem.Tap(Shown<ClubCreationDetailsRoot>().NextButton.gameObject));
            Assert.True(EventSystem.Tap(Shown<ClubCreationConfirmationRoot>().CreateButton.gameObject));

            // The player's saved club name changes once creation finishes, within 600 frames.
            Assert.True(Engine.RunUntil(() => Get<PlayerProfileStateService>().State.ClubName == "Night Owls", 600));
            // The service's own view agrees: the player's club is read back by its name.
            var club = Run(Get<ClubsService>().GetPlayersClub()).Value;
            Assert.Equal("Night Owls", club.Name);
        }
    }
}
