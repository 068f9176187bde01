/*
 * Component exposing a funnel's text label and its speech bubble animator.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
    public class FunnelBoostView : MonoBehaviour
    {
        public TextMeshProUGUI FunnelText;
        public Animator SpeechBubbleAnimator;
    }
}
