using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The scrolling list of the shop's cards: a building the player already owns gets the
    /// built card, an item of the running season the seasonal card, any other item the default
    /// card.
    /// </summary>
    public class ShopListController : ScrollRectController<IsoItemConfig, ShopCardController, ShopCard>
    {
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }

        public void InitOnce(ShopListView view)
        {
            var templates = new Dictionary<Type, ShopCard>
            {
                { typeof(DefaultShopCardController), view.DefaultShopCard },
                { typeof(BuiltShopCardController), view.BuiltShopCard },
                { typeof(SeasonalShopCardController), view.SeasonalShopCard },
            };

            Init(view.ScrollRect, templates);
        }

        /// <summary>
        /// The index of the item's card, or -1 when the list does not show it.
        /// </summary>
        public int IndexOf(IsoItemConfig config)
        {
            return cellContainers.FindIndex(container => container.GetCellData() == config);
        }

        /// <summary>
        /// The items the list shows, in their order.
        /// </summary>
        public List<IsoItemConfig> Items
        {
            get { return cellContainers.Select(container => container.GetCellData()).ToList(); }
        }

        protected override Type GetCellViewControllerType(IsoItemConfig cellData, int index)
        {
            if (IsBuilt(cellData))
            {
                return typeof(BuiltShopCardController);
            }

            if (SeasonalStateService.IsFromCurrentActiveSeason(cellData.Id))
            {
                return typeof(SeasonalShopCardController);
            }

            return typeof(DefaultShopCardController);
        }

        /// <summary>
        /// A building is bought once: it counts as built while it stands on the island or waits
        /// in storage.
        /// </summary>
        private bool IsBuilt(IsoItemConfig config)
        {
            return config.ShopCategory == ShopCategory.Building
                   && (IsoItemStateService.PlayerIsoItems.Any(isoItem => isoItem.Config != null && isoItem.Config.Id == config.Id)
                       || StorageStateService.GetStoredAndAwaitingIsoItemAmount(config.Id) > 0);
        }
    }
}
