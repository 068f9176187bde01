using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.PurchaseFailed;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The holiday sale and the time-limited token event, each given by the operator's config
    /// (the bundled config has neither): the sale's product is the bundled diamonds_small (20
    /// diamonds for money), which the stand-in store refuses unpaid.
    /// </summary>
    public partial class EconomyTests
    {
        [Fact]
        public void AHolidaySaleShowsItsOfferWhileActiveAndNotAfter()
        {
            // A day long, for any player; after its end a day of last chance.
            var ui = StartOnTheIslandWith("{\"sales\": [{\"sales\": [{\"sale_id\": \"spring\", \"prod_id\": \"diamonds_small\", " +
                "\"discount\": 50, \"duration\": 86400}]}]}");
            var sales = Get<HolidaySalesStateService>();
            var button = ui.SceneRoot.HolidaySaleButton;
            Assert.Equal("spring", sales.GetSaleId());

            // The arrival's reminder opens the offer once (the island's buttons hide under it);
            // closed, the button shows and opens it again.
            var popup = AwaitPopup<HolidaySalePopupController>();
            EventSystem.Tap(popup.SceneRoot.StoreView.CloseButton.gameObject);
            Assert.True(Engine.RunUntil(() => popup.SceneRoot.NagView.gameObject.activeSelf, 300));
            EventSystem.Tap(popup.SceneRoot.NagView.CloseButton.gameObject);
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() != typeof(HolidaySalePopupController), 300));
            Assert.True(Engine.RunUntil(() => button.gameObject.activeSelf, 300));
            Assert.True(EventSystem.Tap(button.Button.gameObject));
            popup = AwaitPopup<HolidaySalePopupController>();

            // Paid with money: refused, nothing given, the sale goes on.
            var diamonds = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Diamonds);
            Assert.True(EventSystem.Tap(popup.SceneRoot.StoreView.BuyButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(PurchaseFailedPopupController), 300));
            Assert.Equal(diamonds, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Diamonds));
            Assert.True(sales.IsSaleActive());

            // Its day and the day of last chance over: the button goes at the next tick.
            scheduler.Update(2 * 86400 + 1);
            Engine.RunFrames(30);
            Assert.False(sales.IsSaleActive());
            Assert.False(button.gameObject.activeSelf);

            // Back on the island, the ended sale is not offered again.
            Run(Get<SceneLoader>().Load<IslandController>(typeof(IslandRoot), UnityEngine.SceneManagement.LoadSceneMode.Single, false));
            Engine.RunFrames(30);
            Assert.Contains("spring", sales.PreviousSales());
            Assert.False(Get<SceneLoader>().GetLoadedController<IslandUIController>().SceneRoot.HolidaySaleButton.gameObject.activeSelf);
        }

        [Fact]
        public void ALifeCyclePackageStartsOnArrivalWhileNoHolidaySaleRunsAndIsNotOfferedAgainAfterItsEnd()
        {
            // An hour long, for every player (the fallback segment) with fewer than 1000000 coins (a bare
            // number: less than it), one offer of the bundled diamonds_small.
            var ui = StartOnTheIslandWith("{\"lifecycle_packages\": [{\"id\": \"welcome\", \"req\": {\"coins_v2\": \"1000000\"}, \"dur\": 3600, " +
                "\"segments\": {\"fallback\": {\"offers\": [\"welcome_1\"]}}}], \"lifecycle_offers\": [{\"offer_id\": \"welcome_1\", " +
                "\"prod_id\": \"diamonds_small\", \"rewards\": [{\"type\": \"currency\", \"id\": \"diamonds\", \"amount\": 20}]}]}");
            var sale = Get<LifeCycleSaleStateService>();
            var button = ui.SceneRoot.LifeCycleSaleButton;
            // The arrival's reminder closed, the island's buttons show again.
            EventSystem.Tap(AwaitPopup<global::Alsanor.Adv5.LifeCycleSales.LifeCycleSalesPopupController>().SceneRoot.CloseButton.gameObject);
            Assert.True(Engine.RunUntil(() => button.gameObject.activeSelf, 300));
            Assert.True(sale.IsSaleActive());
            Assert.Equal("welcome", sale.CurrentSale.Value.PackageId);

            // Its hour over: the button goes.
            scheduler.Update(3601);
            Engine.RunFrames(30);
            Assert.False(button.gameObject.activeSelf);
            Run(Get<SceneLoader>().Load<IslandController>(typeof(IslandRoot), UnityEngine.SceneManagement.LoadSceneMode.Single, false));
            Engine.RunFrames(30);
            Assert.Contains("welcome", sale.CurrentSale.Value.PreviousPackages);
            Assert.False(sale.IsSaleActive());
        }

        [Fact]
        public void ALifeCyclePackagesDiamondOfferGivesItsRewardAndItsMoneyOfferIsDeclinedUnpaid()
        {
            // Three offers, a card each: the bundled sale_pack for money, 300 coins for 5 diamonds, 2 diamonds' worth of energy.
            StartOnTheIslandWith("{\"lifecycle_packages\": [{\"id\": \"welcome\", \"req\": {}, \"dur\": 3600, " +
                "\"segments\": {\"fallback\": {\"offers\": [\"money\", \"coins\", \"energy\"]}}}], \"lifecycle_offers\": [" +
                "{\"offer_id\": \"money\", \"prod_id\": \"sale_pack\", \"rewards\": [{\"type\": \"currency\", \"id\": \"diamonds\", \"amount\": 50}]}, " +
                "{\"offer_id\": \"coins\", \"cost\": {\"diamonds\": 5}, \"rewards\": [{\"type\": \"currency\", \"id\": \"coins\", \"amount\": 300}]}, " +
                "{\"offer_id\": \"energy\", \"cost\": {\"diamonds\": 2}, \"rewards\": [{\"type\": \"energy\", \"amount\": 10}]}]}");
            var popup = AwaitPopup<global::Alsanor.Adv5.LifeCycleSales.LifeCycleSalesPopupController>();
            var cards = popup.SceneRoot.Cards;
            // The money offer has no price in the store's console; the diamond offers show theirs.
            Assert.True(Engine.RunUntil(() => cards.Skip(1).All(card => card.BuyButtonText.text != ""), 300));
            var currency = Get<CurrencyStateService>();
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            var diamonds = currency.GetUsersAmountOfType(CurrencyType.Diamonds);

            Assert.True(EventSystem.Tap(cards[1].BuyButton.gameObject));
            Assert.True(Engine.RunUntil(() => currency.GetUsersAmountOfType(CurrencyType.Coins) == coins + 300, 300));
            Assert.Equal(diamonds - 5, currency.GetUsersAmountOfType(CurrencyType.Diamonds));

            // The store's answer, unpaid: nothing given, the card can be tapped again.
            Assert.True(EventSystem.Tap(cards[0].BuyButton.gameObject));
            Assert.False(cards[0].BuyButton.interactable);
            Assert.True(Engine.RunUntil(() => cards[0].BuyButton.interactable, 300));
            Assert.Equal(diamonds - 5, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
        }

        [Fact]
        public void TheTokenEventButtonOpensTheEventWhoseReachedMilestoneGivesItsReward()
        {
            // Running for three days from now; 10 tokens for 100 coins, 30 for 5 diamonds.
            var start = new DateTimeOffset(Start).ToUnixTimeSeconds();
            var ui = StartOnTheIslandWith("{\"tle_events\": [{\"events\": [{\"uid\": \"spring_tokens\", \"type\": \"token_event\", " +
                "\"variant\": \"tokens\", \"start\": " + start + ", \"end\": " + (start + 3 * 86400) + ", \"cooldown\": 24}], " +
                "\"token_event\": {\"tokens\": {\"ho\": true, \"rate\": 1, \"amount\": 5, \"milestones\": [10, 30], \"rewards\": {" +
                "\"0\": {\"a\": {\"type\": \"currency\", \"id\": \"coins\", \"amount\": 100}}, " +
                "\"1\": {\"a\": {\"type\": \"currency\", \"id\": \"diamonds\", \"amount\": 5}}}}}}]}");
            var tokenEvent = Get<TimeLimitedEventStateService>();
            Assert.Equal("spring_tokens", tokenEvent.State.Uid);
            Assert.True(ui.SceneRoot.TimeLimitedEventButtonView.gameObject.activeSelf);

            // Two rounds of playing, five tokens each.
            Get<IGameStateService>().Save(() =>
            {
                tokenEvent.AddProgress(5, "ho");
                tokenEvent.AddProgress(5, "ho");
            });
            Assert.True(tokenEvent.CanRewardsBeClaimed());
            var coins = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins);

            // The popup's scene holds a card per milestone (the grand prize's last), art the blank
            // scene lacks.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                foreach (var root in scene.GetRootGameObjects().Select(go => go.GetComponent<global::Alsanor.Adv5.TimeLimitedEvent.TokenEventPopupRoot>()).Where(r => r != null))
                    root.MilestoneRewardCardViews = new[] { MilestoneCard(root.transform, 0), MilestoneCard(root.transform, 1) };
            };
            Assert.True(EventSystem.Tap(ui.SceneRoot.TimeLimitedEventButtonView.Button.gameObject));
            var popup = AwaitPopup<global::Alsanor.Adv5.TimeLimitedEvent.TokenEventPopupController>();

            // The first milestone's reward is claimed as its card plays its claim.
            Assert.True(Engine.RunUntil(() => tokenEvent.State.ClaimedRewards.Count == 1, 300));
            popup.SceneRoot.MilestoneRewardCardViews[0].AnimationEventDispatcher.Action();
            Assert.True(Engine.RunUntil(() => tokenEvent.State.ClaimedProgress == 10 && popup.SceneRoot.CloseButton.interactable, 300));
            Assert.Equal(coins + 100, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.False(tokenEvent.CanRewardsBeClaimed());

            // A tap beside the popup closes it.
            Assert.True(EventSystem.Tap(popup.SceneRoot.TouchBlocker.gameObject));
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == null, 300));
        }

        /// <summary>
        /// A started game on the island as the start opens it, the operator's config given, the
        /// store initialised first (the sale's product needs it).
        /// </summary>
        private IslandUIController StartOnTheIslandWith(string serverConfig)
        {
            return StartOnTheIsland(serverConfig, () =>
            {
                GiveGenericPopupsTheirBackgrounds();
                StartStore();
            });
        }

        private static global::Alsanor.Adv5.TimeLimitedEvent.TokenEventMilestoneRewardCardView MilestoneCard(Transform parent, int index)
        {
            var card = new GameObject("MilestoneCard" + index).AddComponent<global::Alsanor.Adv5.TimeLimitedEvent.TokenEventMilestoneRewardCardView>();
            card.transform.SetParent(parent);
            card.ProgressContainer = new GameObject("Progress");
            card.ProgressFill = new GameObject("Fill").AddComponent<UnityEngine.UI.Image>();
            card.ProgressText = new GameObject("ProgressText").AddComponent<TMPro.TextMeshProUGUI>();
            card.Animator = card.gameObject.AddComponent<Animator>();
            card.AnimationEventDispatcher = card.gameObject.AddComponent<AnimationEventDispatcher>();
            var reward = new GameObject("Reward").AddComponent<global::Alsanor.Adv5.TimeLimitedEvent.TokenEventMilestoneRewardView>();
            reward.RewardImages = new[] { new GameObject("RewardImage").AddComponent<UnityEngine.UI.Image>() };
            reward.RewardTexts = new[] { new GameObject("RewardText").AddComponent<TMPro.TextMeshProUGUI>() };
            reward.LoadingSpinners = new[] { new GameObject("Spinner") };
            card.MilestoneRewardView = reward;
            return card;
        }
    }
}
