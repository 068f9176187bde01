/*
 * Scroll list of tip shop items that chooses a card controller type for each item. Drink-upgrade
 * rewards get the upgrade card controller and every other reward gets the default one. Each type
 * is mapped to its template from the popup root.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class TipShopListController : ScrollRectController<TipShopItemConfig, TipShopCardController, TipShopCard>
    {
        public void InitOnce(TipShopRoot tipShopRoot)
        {
            var templates = new Dictionary<Type, TipShopCard>
            {
                { typeof(DefaultTipShopCardController), tipShopRoot.DefaultTipShopCardTemplate },
                { typeof(UpgradeTipShopCardController), tipShopRoot.UpgradeTipShopCardTemplate },
            };

            Init(tipShopRoot.ScrollRect, templates);
        }

        protected override Type GetCellViewControllerType(TipShopItemConfig cellData, int index)
        {
            // The type returned here must be a key in the templates dictionary built in InitOnce.
            if (cellData.RewardConfig.Type == RewardType.Drinkupgrade)
            {
                return typeof(UpgradeTipShopCardController);
            }

            return typeof(DefaultTipShopCardController);
        }
    }
}
