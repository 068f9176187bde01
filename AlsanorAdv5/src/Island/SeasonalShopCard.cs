/*
 * Extends the regular card with a seasonal currency icon, two amount texts and two edge
 * decorations.
 */
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Island
{
    public class SeasonalShopCard : DefaultShopCard
    {
        public Image SeasonalIcon;
        public TextMeshProUGUI SeasonalCurrencyText;
        public TextMeshProUGUI SeasonalCurrencyLockedText;
        public Image DecoLeft;
        public Image DecoRight;
    }
}
