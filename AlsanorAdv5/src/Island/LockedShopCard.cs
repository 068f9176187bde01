/*
 * Locked shop card view: it adds star and locked texts and an image alpha, and exposes the item
 * image.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using NavBarService = Alsanor.Adv5.Services.NavigationBarService ;

namespace Alsanor.Adv5.Island
{
    public class LockedShopCard : ShopCard
    {
        public TMPro.TextMeshProUGUI StarsText;
        public TMPro.TextMeshProUGUI LockedText;
        /// <summary>
        /// The controller applies this after the item image loads.
        /// </summary>
        public float ImageTransparancy = 0.75f;

        public UnityEngine.UI.Image ItemImage
        {
            get { return IsoItemUiView.ItemImage; }
        }
    }
}
