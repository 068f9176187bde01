/*
 * Inspector-wired references for the drink history button: the hearts tooltip, both buttons, the
 * animator that hides or shows them, and three localised card texts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkHistoryButtonView : MonoBehaviour
    {
        public HeartsTooltipView HeartsTooltipView;
        public Button HeartsButton;
        public Button DrinkHistoryButton;
        public Animator Animator;

        [Header("Card Text")]
        public TextMeshProUGUI CardText1;
        public TextMeshProUGUI CardText2;
        public TextMeshProUGUI CardText3;
    }
}
