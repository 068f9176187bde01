/*
 * Holds the serialized references of a regular buyable building card: texts for flowers, timer,
 * size, stars and the locked state, buttons for paying with coins, diamonds or star box, a pointer
 * listener and an unlock animator.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Default card for a regular purchaseable building.
    /// </summary>
    public class DefaultShopCard : ShopCard
    {
        public TextMeshProUGUI FlowerText;
        public TextMeshProUGUI TimerText;
        public TextMeshProUGUI SizeText;
        public TextMeshProUGUI CoinsText;
        public TextMeshProUGUI DiamondsText;
        public TextMeshProUGUI StarBoxText;
        public Button CoinsButton;
        public Button DiamondsButton;
        public Button StarBoxButton;
        public PointerListener TouchListener;
        public TextMeshProUGUI StarsText;
        public TextMeshProUGUI LockedText;
        public Animator UnlockAnimator;
    }
}
