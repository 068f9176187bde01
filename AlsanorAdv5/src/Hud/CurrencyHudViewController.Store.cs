using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Store;
using UnityEngine.UI;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// The add button of a currency counter opens the store on that currency's tab.
    /// </summary>
    public partial class CurrencyHudViewController
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        partial void ListenToAddButton(Button addButton)
        {
            if (addButton == null)
            {
                return;
            }

            // A view registered again keeps one listener.
            addButton.onClick.RemoveListener(OpenStore);
            addButton.onClick.AddListener(OpenStore);
        }

        private void OpenStore()
        {
            var category = currencyType == CurrencyType.Diamonds ? StoreCategory.Diamonds : StoreCategory.Coins;
            InjectionService.Inject(new OpenStorePopupCommand(category, StorePopupSource.Hud)).Execute();
        }
    }
}
