/*
 * Holds the shop's scroll rect and one card reference per kind: default, built, seasonal.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ShopListView : UnityEngine.MonoBehaviour
    {
        public ScrollRect ScrollRect;
        public DefaultShopCard DefaultShopCard;
        public BuiltShopCard BuiltShopCard;
        public SeasonalShopCard SeasonalShopCard;
    }
}
