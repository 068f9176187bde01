/*
 * Drives the store and the out-of-currency and out-of-energy popups end to end. Each test sets the
 * player's diamonds with StartWithDiamonds and, where products are needed, initialises purchasing
 * with StartStore. It then opens a popup by a tap or by executing an injected command, and runs
 * frames until the expected controller is on top of the PopupLoader's stack. Amounts are read
 * before and after each action, so every assertion is a difference from the starting value.
 * Changes to saved state are always made inside IGameStateService.Save.
 */
using System;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.OutOfEnergy;
using Alsanor.Adv5.PurchaseFailed;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The store and the out-of-currency and out-of-energy popups. The bundled config: coins_small gives 250 coins for 10
    /// diamonds, coins_large 1200 coins for 40, diamonds_small 20 diamonds for money; an energy
    /// refill costs 10 diamonds. The stand-in store refuses every payment.
    /// </summary>
    public partial class EconomyTests
    {
        [Fact]
        public void TheStoreSellsCoinsForDiamondsAndRefusesAnUnpaidMoneyPurchase()
        {
            // 50 diamonds pay for coins_small (10) and leave 40, which the later money purchase
            // must leave untouched.
            var currency = StartWithDiamonds(50);
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            var purchasing = StartStore();
            // The island's HUD shows the coins' add button, the way into the store.
            var hud = Get<SceneLoader>().GetLoadedController<HudController>();
            hud.Display(HudGroupType.Island);
            Engine.RunFrames(30);
            // Only the island group's coins counter is used, since the HUD was displayed for
            // HudGroupType.Island.
            var coinsView = hud.SceneRoot.Groups.First(group => group.Type == HudGroupType.Island).CoinsHud;
            Assert.True(coinsView.AddButton.gameObject.activeInHierarchy);

            Assert.True(EventSystem.Tap(coinsView.AddButton.gameObject));
            var store = AwaitPopup<StorePopupController>();
            Assert.Equal(StoreCategory.Coins, store.Category);

            // The product is bought through the controller, bypassing the card: 250 coins for 10
            // diamonds, so 50 − 10 = 40 diamonds remain.
            store.BuyProduct(purchasing.GetStoreProduct("coins_small").Value);
            // RunUntil's result is asserted, so a grant that never lands within 300 frames fails
            // here and never hangs the test.
            Assert.True(Engine.RunUntil(() => currency.GetUsersAmountOfType(CurrencyType.Coins) != coins, 300));
            Assert.Equal(coins + 250, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(40, currency.GetUsersAmountOfType(CurrencyType.Diamonds));

            // Paid with money, from the diamonds' tab: refused, nothing granted, and the failure is shown over the store.
            Engine.RunFrames(60);
            Assert.True(EventSystem.Tap(store.SceneRoot.DiamondsTab.Button.gameObject));
            Engine.RunFrames(30);
            // The first SpecialOfferStoreCardView under the list's content is the card whose price
            // is paid with money.
            var card = store.SceneRoot.StoreListView.ScrollRect.content.GetComponentsInChildren<SpecialOfferStoreCardView>().First();
            Assert.True(EventSystem.Tap(card.BuyButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(PurchaseFailedPopupController), 300));
            Assert.Equal(40, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
            // The refused payment must record no purchase in PaymentStateService.
            Assert.Equal(0, Get<PaymentStateService>().TotalPurchases());
        }

        [Fact]
        public void TooFewDiamondsForAStoreProductOpensTheOutOfDiamondsPopup()
        {
            // coins_large costs 40 diamonds, and 15 is short. Both the coins and the diamonds must
            // therefore be unchanged afterwards.
            var currency = StartWithDiamonds(15);
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            var purchasing = StartStore();
            // The store is opened by its command instead of the HUD tap; Inject fills the
            // command's dependencies before Execute.
            injectionService.Inject(new OpenStorePopupCommand(StoreCategory.Coins, StorePopupSource.Hud)).Execute();
            var store = AwaitPopup<StorePopupController>();

            store.BuyProduct(purchasing.GetStoreProduct("coins_large").Value);
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(OutOfCurrencyPopupController), 300));
            Assert.Equal(coins, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(15, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
        }

        [Fact]
        public void ACoinPackWithoutTheDiamondsShowsTheOutOfDiamondsPopupUntilItClosesThenTheOutOfCoinsPopupAgain()
        {
            StartWithDiamonds(0);
            StartStore();
            // A need of 150 coins while the player has no diamonds.
            var coins = new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 150 };
            injectionService.Inject(new OpenOutOfCurrencyPopupCommand(coins, null, OutOfCurrencyFunnelSource.ClubCreation)).Execute();
            var popup = AwaitPopup<OutOfCurrencyPopupController>();
            // The first card is a coin pack paid in diamonds. With none, its buy opens the
            // out-of-diamonds popup.
            Assert.True(EventSystem.Tap(popup.SceneRoot.Cards[0].BuyButton.gameObject));

            // Shown() is { } matches only a non-null, active popup. The title is lowercased so the
            // match on "diamonds" ignores case.
            Assert.True(Engine.RunUntil(() => Shown() is { } diamonds && diamonds.SceneRoot.TitleText.text.ToLowerInvariant().Contains("diamonds"), 300));
            Engine.RunFrames(60);
            // After 60 more frames the diamonds popup must still be the one shown, so it does not
            // close by itself.
            Assert.Contains("diamonds", Shown().SceneRoot.TitleText.text.ToLowerInvariant());
            // Closing it must bring the coins popup back on top, as the next wait checks.
            Assert.True(EventSystem.Tap(Shown().SceneRoot.CloseButton.gameObject));
            Assert.True(Engine.RunUntil(() => Shown() is { } again && again.SceneRoot.TitleText.text.ToLowerInvariant().Contains("coins"), 300));
        }

        /// <summary>
        /// The out-of-currency popup on top of the popups, shown; null while none is.
        /// </summary>
        private OutOfCurrencyPopupController Shown()
        {
            // The controller is looked up only when the out-of-currency type is on top, so a popup
            // loaded beneath another counts as not shown.
            var popup = Get<PopupLoader>().GetTopControllerType() == typeof(OutOfCurrencyPopupController)
                ? Get<SceneLoader>().GetLoadedController<OutOfCurrencyPopupController>() : null;
            return popup != null && popup.SceneRoot.gameObject.activeSelf ? popup : null;
        }

        [Fact]
        public void TheOutOfEnergyPopupRefillsTheEnergyForDiamonds()
        {
            var currency = StartWithDiamonds(25);
            var energy = Get<EnergyStateService>();
            // All current energy is consumed inside Save, so the popup opens for an empty bar.
            Get<IGameStateService>().Save(() => energy.ConsumeEnergy(energy.EnergyState.CurrentEnergy));
            Assert.Equal(0, energy.EnergyState.CurrentEnergy);

            injectionService.Inject(new OpenOutOfEnergyPopupCommand(null, OutOfEnergyFunnelSource.Iso)).Execute();
            var popup = AwaitPopup<OutOfEnergyController>();
            // Only the paid refill is offered: the free reward tiers (Facebook's, a new volume's) are not sold.
            var card = Assert.Single(popup.SceneRoot.CardContainer.GetComponentsInChildren<OutOfEnergyCardView>());
            EventSystem.Tap(card.BuyButton.gameObject);

            // The refill fills to MaxEnergy and costs 10 diamonds: 25 − 10 = 15.
            Assert.Equal(energy.EnergyState.MaxEnergy, energy.EnergyState.CurrentEnergy);
            Assert.Equal(15, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
        }

        /// <summary>
        /// A started game whose player has exactly that many diamonds, with the HUD loaded.
        /// </summary>
        private CurrencyStateService StartWithDiamonds(int diamonds)
        {
            StartGame();
            // The HUD is loaded here because the store test reads its coins counter.
            Run(Get<SceneLoader>().Load<HudController>(typeof(HudRoot)));
            var currency = Get<CurrencyStateService>();
            // The gap between the wanted and the current amount decides the change. With 30
            // diamonds and a target of 15, the gap is −15, so 15 are removed. With 0 diamonds and
            // a target of 50, 50 are added. A gap of zero changes nothing.
            var missing = diamonds - currency.GetUsersAmountOfType(CurrencyType.Diamonds);
            var change = new CostConfig { CurrencyType = CurrencyType.Diamonds, Amount = Math.Abs(missing) };
            Get<IGameStateService>().Save(() =>
            {
                if (missing > 0)
                {
                    currency.AddCurrency(change);
                }
                else if (missing < 0)
                {
                    currency.RemoveCurrency(change);
                }
            });
            // The assert confirms the exact starting amount, because each test's expected diamonds
            // are counted from it.
            Assert.Equal(diamonds, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
            return currency;
        }

        /// <summary>
        /// The coins and diamonds counters of the HUD, with their add buttons (the stand-in
        /// scene's HUD has no groups); gives the coins counter.
        /// </summary>
        private InAppPurchasingService StartStore()
        {
            // Init starts purchasing, and Run waits on AwaitServiceInitialized. The service is
            // returned only once IsInitialised holds, because the tests look up store products
            // through it.
            var purchasing = Get<InAppPurchasingService>();
            purchasing.Init();
            Run(purchasing.AwaitServiceInitialized());
            Assert.True(purchasing.IsInitialised());
            return purchasing;
        }

        private T AwaitPopup<T>() where T : class, ISceneController
        {
            // The popup must reach the top within 300 frames. Then 30 more frames pass before the
            // controller is fetched and its buttons are used.
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(T), 300));
            Engine.RunFrames(30);
            return Get<SceneLoader>().GetLoadedController<T>();
        }
    }
}
