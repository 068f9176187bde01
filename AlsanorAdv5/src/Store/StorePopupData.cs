/*
 * Holds the data for one store card: its index, product, category and whether it is the last card.
 * All four values are set only in the constructor.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Store
{
    public class StorePopupData
    {
        public int Index { get; private set; }
        public StoreProduct StoreProduct { get; private set; }
        public StoreCategory StoreCategory { get; private set; }
        public bool IsLastCard { get; private set; }

        public StorePopupData(int index, StoreProduct storeProduct, StoreCategory storeCategory, bool isLastCard)
        {
            Index = index;
            StoreProduct = storeProduct;
            StoreCategory = storeCategory;
            IsLastCard = isLastCard;
        }
    }
}
