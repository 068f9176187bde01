/*
 * Scene root of the tip shop popup, holding the close button, the scroll rect and the two card
 * templates.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
    public class TipShopRoot : PopupSceneRoot<TipShopRoot, TipShopController>
    {
        public Button CloseButton;
        public ScrollRect ScrollRect;

        public DefaultTipShopCard DefaultTipShopCardTemplate;
        public UpgradeTipShopCard UpgradeTipShopCardTemplate;
    }
}
