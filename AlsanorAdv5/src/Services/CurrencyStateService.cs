using System;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The player's coins, diamonds, compasses and tips (hearts). Callers ask CanBuy before they
    /// spend and show the out-of-currency popup with GetMissingCurrency when it says no; spending
    /// more than the balance is refused with an exception and leaves the balance as it was.
    /// Changes run inside GameStateService.Save.
    /// </summary>
    public class CurrencyStateService
    {
        private CurrencyState state;

        public void Init(CurrencyState state)
        {
            this.state = state;
        }

        public CurrencyStateSnapshot GetCurrencyStateSnapshot()
        {
            return new CurrencyStateSnapshot(state);
        }

        public int GetUsersAmountOfType(CurrencyType type)
        {
            switch (type)
            {
                case CurrencyType.Coins: return state.Coins;
                case CurrencyType.Diamonds: return state.Diamonds;
                case CurrencyType.Compasses: return state.Compasses;
                case CurrencyType.Tips: return state.Tips;
                default: return 0;
            }
        }

        /// <summary>
        /// A cost of None or of no amount is always affordable.
        /// </summary>
        public bool CanBuy(CostConfig cost)
        {
            return cost.CurrencyType == CurrencyType.None || cost.Amount <= 0 ||
                   GetUsersAmountOfType(cost.CurrencyType) >= cost.Amount;
        }

        /// <summary>
        /// How much of the cost's currency the player lacks: coins 500 with 200 owned gives coins
        /// 300; an affordable cost gives an amount of 0.
        /// </summary>
        public CostConfig GetMissingCurrency(CostConfig cost)
        {
            var missing = CanBuy(cost) ? 0 : cost.Amount - GetUsersAmountOfType(cost.CurrencyType);
            return new CostConfig { CurrencyType = cost.CurrencyType, Amount = missing };
        }

        public void AddCurrency(CostConfig amount)
        {
            if (amount.Amount < 0)
            {
                throw new ArgumentException($"Cannot add a negative amount: {amount}");
            }
            SetAmount(amount.CurrencyType, GetUsersAmountOfType(amount.CurrencyType) + amount.Amount);
        }

        public void RemoveCurrency(CostConfig cost)
        {
            if (cost.CurrencyType == CurrencyType.None || cost.Amount <= 0)
            {
                return;
            }
            if (!CanBuy(cost))
            {
                throw new InvalidOperationException($"Not enough currency: {cost} costs more than the {GetUsersAmountOfType(cost.CurrencyType)} owned");
            }
            SetAmount(cost.CurrencyType, GetUsersAmountOfType(cost.CurrencyType) - cost.Amount);
        }

        private void SetAmount(CurrencyType type, int amount)
        {
            switch (type)
            {
                case CurrencyType.Coins: state.Coins = amount; break;
                case CurrencyType.Diamonds: state.Diamonds = amount; break;
                case CurrencyType.Compasses: state.Compasses = amount; break;
                case CurrencyType.Tips: state.Tips = amount; break;
            }
        }
    }
}
