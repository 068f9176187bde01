/*
 * Exposes the animator, event dispatcher and four labels showing streak bonus, its coins, base
 * coins and total coins.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	public class CoinRewardView : MonoBehaviour
	{
		public Animator Animator;
		public AnimationEventDispatcher AnimationEventDispatcher;
		public TextMeshProUGUI StreakBonusText;
		public TextMeshProUGUI StreakBonusCoinsText;
		public TextMeshProUGUI BaseCoinsText;
		public TextMeshProUGUI TotalCoinsText;
	}
}
