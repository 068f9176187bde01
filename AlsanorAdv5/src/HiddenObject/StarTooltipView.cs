/*
 * Holds the star tooltip's canvas group, progress and booster texts, and animator.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.HiddenObject {
    public class StarTooltipView : MonoBehaviour {
        public CanvasGroup CanvasGroup;
        public TextMeshProUGUI Text;
        public TextMeshProUGUI BoosterText;
        public Animator Animator;
    }
}
