/*
 * Badge settings: the Text label and the scale-in and scale-out durations and eases, defaulting to
 * 1 s elastic in and 0.5 s linear out.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
	public class NotificationBadgeView : MonoBehaviour
	{
		public TextMeshProUGUI Text;
		public float ScaleInAnimationDuration = 1f;
		public float ScaleOutAnimationDuration = 0.5f;
		public Ease ScaleInAniamtionEase = Ease.OutElastic;
		public Ease ScaleOutAniamtionEase = Ease.Linear;
	}
}
