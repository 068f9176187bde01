/*
 * UI references that DrinkGiftingController shows, hides and rewrites: the skip button, its label
 * and the refill timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkGiftingView : MonoBehaviour
    {
        public Button SkipCooldownButton;
        public TMPro.TextMeshProUGUI SkipCooldownText;
        
        public TMPro.TextMeshProUGUI MoreDrinksTimerText;
    }
}
