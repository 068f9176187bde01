/*
 * Scene root for the funnel energy discount tutorial, paired with FunnelEnergyDiscountController
 * and exposing its text and speech bubble animator.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
    public class FunnelEnergyDiscountRoot : SceneRoot<FunnelEnergyDiscountRoot, FunnelEnergyDiscountController>
    {
        public TextMeshProUGUI FunnelText;
        public Animator SpeechBubbleAnimator;
    }
}
