/*
 * Extends DefaultShopCard with star and locked texts and an unlock animator.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class UnlockShopCard : DefaultShopCard
    {
        public TMPro.TextMeshProUGUI StarsText;
        public TMPro.TextMeshProUGUI LockedText;

        public UnityEngine.Animator UnlockAnimator;
    }
}
