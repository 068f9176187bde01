/*
 * View for an upgrade card, adding current and next value texts.
 */
using TMPro;

namespace Alsanor.Adv5.Cafe
{
    public class UpgradeTipShopCard : TipShopCard
    {
        public TextMeshProUGUI CurrentValueText;
        public TextMeshProUGUI NextValueText;
    }
}
