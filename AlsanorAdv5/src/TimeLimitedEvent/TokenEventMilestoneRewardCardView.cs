/*
 * Holds the Inspector references for one milestone reward card: the progress bar parts with check
 * mark and cross, a normal and a choice reward view, and an animator with its event dispatcher; it
 * has no logic of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeLimitedEvent
{
	public class TokenEventMilestoneRewardCardView : MonoBehaviour
	{
		[Header("Progress Bar")] public GameObject ProgressContainer;
		public Image ProgressFill;
		public GameObject ProgressCheckMark;
		public GameObject ProgressCross;
		public TextMeshProUGUI ProgressText;

		[Header("Reward Views")] public TokenEventMilestoneRewardView MilestoneRewardView;
		public TokenEventMilestoneRewardView MilestoneChoiceRewardView;
		
		[Header("Animation")] public Animator Animator;
		public AnimationEventDispatcher AnimationEventDispatcher;
	}
}
