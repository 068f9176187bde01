/*
 * Pays to skip the drink cooldowns, or opens the out-of-currency popup when the player cannot
 * afford it. Execute checks the cost first and returns a one-value enumerator: true after a
 * purchase, false when the popup is shown. Both branch methods contain no yield statement, so
 * their work runs at once inside Execute, not when the enumerator is stepped.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe{
    
    public class SkipDrinkCooldownCommand: ICommandAsync
    {
        [Inject]
        public BarStateService BarStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public DrinkSelectorController DrinkSelectorController { private get; set; }

        private readonly CostConfig cost;

        public SkipDrinkCooldownCommand(CostConfig cost)
        {
            this.cost = cost;
        }

        public IEnumerator Execute()
        {
            bool hasEnoughCurrency = CurrencyStateService.CanBuy(cost);
            return hasEnoughCurrency? BuyUsingCurrency(): ShowOutOfCurrencyPopup();
        }
        
        IEnumerator<bool> BuyUsingCurrency()
        {
            // Taking the currency, skipping the cooldowns and making drinks available all run
            // inside the save callback.
            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(this.cost);
                BarStateService.SkipDrinksCooldown();
                this.DrinkSelectorController.SetDrinksAvailable(true);
            });
            // The HUD counter for the spent currency is refreshed after the save call returns.
            HudViewControllerService.GetController(this.cost.CurrencyType.ToResourceType()).ForceUpdateResource();
            return Alsanor.Coroutines.Coroutines.Yield(true);
        }

        IEnumerator<bool> ShowOutOfCurrencyPopup()
        {
            // The popup is given only the amount still missing, not the full cost, and the
            // DrinkCooldownSpeedUp funnel source.
            CostConfig missingCurrency = CurrencyStateService.GetMissingCurrency(this.cost);
            var outOfCurrencyPopupCommand = new OpenOutOfCurrencyPopupCommand(missingCurrency, null, OutOfCurrencyFunnelSource.DrinkCooldownSpeedUp);
            this.InjectionService.Inject(outOfCurrencyPopupCommand).Execute();
            return Alsanor.Coroutines.Coroutines.Yield(false);
        }
    }
}
