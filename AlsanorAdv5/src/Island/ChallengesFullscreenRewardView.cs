/*
 * Holds the references for a fullscreen challenges reward screen: an animator and its animation
 * event dispatcher, a button, and three text labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
	public class ChallengesFullscreenRewardView : MonoBehaviour
	{
		public Animator FullscreenRewardAnimator;
		public AnimationEventDispatcher AnimationEventDispatcher;

		public Button FullscreenRewardButton;
		public TextMeshProUGUI RewardTitleText;
		public TextMeshProUGUI RewardSubtitleText;
		public TextMeshProUGUI FullscreenRewardButtonText;
	}
}
