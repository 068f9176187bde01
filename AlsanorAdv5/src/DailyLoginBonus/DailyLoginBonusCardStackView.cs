/*
 * Holds the stack card objects that UpdateCardStack switches on or off by page number.
 */
using UnityEngine;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusCardStackView : MonoBehaviour
    {
        public GameObject[] Cards;
    }
}
