/*
 * Holds the out-of-currency popup's UI references (blocking background, close button, title,
 * subtitle, spinner, store-unavailable text and offer cards) and declares which popup roots may
 * open it. The base class is parameterised with this root and OutOfCurrencyPopupController, which
 * ties the two types together.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.LifeCycleSales;
using Alsanor.Adv5.OutOfEnergy;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Store;

namespace Alsanor.Adv5.OutOfCurrency
{
    public class OutOfCurrencyPopupRoot :
        PopupSceneRoot<OutOfCurrencyPopupRoot, OutOfCurrencyPopupController>
    {
        public PointerListener BlockingBackground;
        public CanvasGroup BlockingBackgroundCanvasGroup;
        public Button CloseButton;
        public TextMeshProUGUI TitleText;

        public TextMeshProUGUI SubtitleText;

        public TextMeshProUGUI SpinnerText;
        public GameObject Spinner;

        public TextMeshProUGUI StoreUnavailableText;

        /// <summary>
        /// One view per offer card; the number of cards comes from whatever is assigned, not from
        /// anything fixed here.
        /// </summary>
        public OutOfCurrencyCardView[] Cards;


        /// <summary>
        /// Lists the popup types that can open this popup. A screen missing from this list is not a
        /// declared source of the out-of-currency popup.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            // A new array of eight source types is built on every call, so a caller that changes
            // the returned array does not affect later calls.
            return new Type[]
            {
                typeof(OutOfEnergyRoot),
                typeof(RegionUnlockPopupRoot),
                typeof(UpgradeBuildingPopupRoot),
                typeof(PlayerProfileNameSelectionPopupRoot),
                typeof(LifeCycleSalesPopupRoot),

                typeof(CafeRoot),
                typeof(StorePopupRoot),
                typeof(ClubCreationConfirmationRoot)
            };
        }
    }
}
