/*
 * Chooses a card controller type for each product from its store category. The base scroll list
 * then builds each cell from the template card registered for that type in the StoreListView.
 */
namespace Alsanor.Adv5.Store
{
    using System;
    using System.Collections.Generic;
    using Core;
    using Services;

    /// <summary>
    /// The store's scrolling list of product cards; the card of each category is copied from its
    /// template in the StoreListView.
    /// </summary>
    public class StoreListController : ScrollRectController<StorePopupData, StoreCardViewController, StoreCardView>
    {
        public void InitOnce(StoreListView view)
        {
            // The keys must match the types GetCellViewControllerType returns; a returned type
            // with no entry here has no template to copy.
            var templates = new Dictionary<Type, StoreCardView>
            {
                { typeof(StoreCardViewController), view.CoinsCard },
                { typeof(DiamondsStoreCardViewController), view.DiamondsCard },
                { typeof(StarboxStoreCardViewController), view.StarboxCard },
            };

            Init(view.ScrollRect, templates);
        }

        protected override Type GetCellViewControllerType(StorePopupData cellData, int index)
        {
            switch (cellData.StoreCategory)
            {
                case StoreCategory.Diamonds:
                    return typeof(DiamondsStoreCardViewController);
                case StoreCategory.Starbox:
                    return typeof(StarboxStoreCardViewController);
                // Coins and every category not listed above fall back to the plain card
                // controller, built from the coins card.
                default:
                    return typeof(StoreCardViewController);
            }
        }
    }
}
