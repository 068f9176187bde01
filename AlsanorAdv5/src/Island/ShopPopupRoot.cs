using System;
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The shop popup: a tab per shop category above the list of the category's cards. It opens
    /// on top of the seasonal set's popup (an item's show button).
    /// </summary>
    public class ShopPopupRoot : PopupSceneRoot<ShopPopupRoot, ShopPopupController>
    {
        public Button CloseButton;
        public PointerListener BlockingBackground;

        public ShopListView ShopList;

        public ShopTabView BuildingTab;
        public ShopTabView DecorationTab;
        public ShopTabView InstantTab;
        public ShopTabView SeasonalTab;

        public override Type[] GetPopupSources()
        {
            return new[] { typeof(SeasonalPopupRoot) };
        }
    }
}
