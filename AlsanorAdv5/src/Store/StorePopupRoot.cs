/*
 * Scene root for the full-screen store popup. It holds the close button, spinner, unavailable
 * message, list view and tab controls, and lists the popups it can come from. Two extension
 * classes turn sources into other values: ToStoreTabSource reduces a popup source to StarBoxPopup
 * or Hud, and ToPayFunnelSource turns a tab source into a funnel label string.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Shared;
using TMPro;

namespace Alsanor.Adv5.Store
{
    public class StorePopupRoot : FullScreenPopupSceneRoot<StorePopupRoot, StorePopupController>
    {
        public Button CloseButton;
        public Transform CloseButtonContainer;
        public TextMeshProUGUI StoreUnavailableText;
        public TextMeshProUGUI SpinnerText;
        public GameObject Spinner;
        public StoreListView StoreListView;

        public CanvasGroup TabContainer;
        public TabView CoinsTab;
        public TabView DiamondsTab;
        public TabView StarboxTab;
        public RectTransform TabHighlight;
        public TabAnimationData ShopTabAnimationData;

        public override Type[] GetPopupSources()
        {
            // Returns eight root types as this popup's sources, one of them from the Clubs
            // namespace, and builds a new array on each call.
            return new[]
            {
                typeof(RegionUnlockPopupRoot),
                typeof(HolidaySalePopupRoot),
                typeof(SellIsoItemPopupRoot),
                typeof(ShopPopupRoot),
                typeof(StarboxPopupRoot),
                typeof(UpgradeBuildingPopupRoot),
                typeof(ChallengesPopupRoot),
                typeof(Clubs.ClubCreationConfirmationRoot),
            };
        }
    }

    public static class StorePopupSourceExtensions
    {
        /// <summary>
        /// Only StarBoxPopup keeps its own meaning; every other StorePopupSource value maps to Hud.
        /// </summary>
        public static StoreTabSource ToStoreTabSource(this StorePopupSource storePopupSource)
        {
            return storePopupSource == StorePopupSource.StarBoxPopup
                ? StoreTabSource.StarBoxPopup
                : StoreTabSource.Hud;
        }
    }

    public static class StoreTabSourceExtensions
    {
        /// <summary>
        /// Maps each tab source to a fixed label, so StarBoxPopup gives "get_more" and CoinsStore
        /// gives "coins_store". Any value not listed returns an empty string.
        /// </summary>
        public static string ToPayFunnelSource(this StoreTabSource storeTabSource)
        {
            switch (storeTabSource)
            {
                case StoreTabSource.Hud:
                    return "hud";
                case StoreTabSource.StarBoxPopup:
                    return "get_more";
                case StoreTabSource.CoinsStore:
                    return "coins_store";
                case StoreTabSource.DiamondsStore:
                    return "diamonds_store";
                case StoreTabSource.StarBoxStore:
                    return "star_box_store";
                default:
                    return string.Empty;
            }
        }
    }
}
