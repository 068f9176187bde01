/*
 * Holds the purchase-failed popup's text and button references. Its popup sources are five popup
 * roots: region unlock, out of currency, out of energy, holiday sale and store.
 */
using System;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using TMPro;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.OutOfEnergy;
using Alsanor.Adv5.Store;

namespace Alsanor.Adv5.PurchaseFailed
{
    public class PurchaseFailedPopupRoot : PopupSceneRoot<PurchaseFailedPopupRoot, PurchaseFailedPopupController>
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        public Button Button;
        public TextMeshProUGUI ButtonText;
        
        public override Type[] GetPopupSources()
        {
            return new[] { typeof(RegionUnlockPopupRoot), typeof(OutOfCurrencyPopupRoot), typeof(OutOfEnergyRoot), typeof(HolidaySalePopupRoot), typeof(StorePopupRoot) };
        }
    }
}
