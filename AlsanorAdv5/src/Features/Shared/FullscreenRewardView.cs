/*
 * Serialized references that the shared fullscreen reward controller drives: the celebration
 * animator, its animation event dispatcher, the dismiss button and three text fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Features.Shared
{
    public class FullscreenRewardView : MonoBehaviour
    {
        public Animator FullscreenRewardAnimator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public Button FullscreenRewardButton;
        public TextMeshProUGUI RewardTitleText;
        public TextMeshProUGUI RewardSubtitleText;
        public TextMeshProUGUI FullscreenRewardButtonText;
    }
}
