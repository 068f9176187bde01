using Alsanor.Adv5.Services;
using UnityEngine.UI;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// The HUD counter of one currency (coins or diamonds). The view's add button shows only in
    /// the groups that ask for it (ShowAddButton); it opens the store (CurrencyHudViewController.Store.cs).
    /// </summary>
    public partial class CurrencyHudViewController : AmountHudViewController
    {
        private readonly CurrencyType currencyType;

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        public CurrencyHudViewController(CurrencyType currencyType)
        {
            this.currencyType = currencyType;
        }

        public override void OnRegistered(ResourceHudView hudView, HudGroupType groupType)
        {
            base.OnRegistered(hudView, groupType);

            var coinsView = hudView as CoinsHudView;
            if (coinsView != null)
            {
                ShowAddButton(coinsView.AddButton, coinsView.ShowAddButton);
                ListenToAddButton(coinsView.AddButton);
            }

            var diamondsView = hudView as DiamondsHudView;
            if (diamondsView != null)
            {
                ShowAddButton(diamondsView.AddButton, diamondsView.ShowAddButton);
                ListenToAddButton(diamondsView.AddButton);
            }
        }

        protected override int GetAmount()
        {
            return CurrencyStateService.GetUsersAmountOfType(currencyType);
        }

        /// <summary>
        /// Implemented beside the store; without it the add buttons do nothing.
        /// </summary>
        partial void ListenToAddButton(Button addButton);

        private static void ShowAddButton(Button addButton, bool isShown)
        {
            if (addButton != null)
            {
                addButton.gameObject.SetActive(isShown);
            }
        }
    }
}
