/*
 * Component with no behaviour of its own that holds references to one multiple-choice button's
 * clickable button, text labels, animators, particle renderer and sub-canvas.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class MultipleChoiceButtonView : MonoBehaviour
    {
        public Button Button;
        public TextMeshProUGUI AnswerText;
        public TextMeshProUGUI RewardText;
        public Animator ButtonAnimator;
        public Animator EnergyRewardAnimator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public ParticleSystemRenderer ParticleRenderer;
        public Canvas SubCanvas;
    }
}
