/*
 * Inspector references for the bonus bar display: container, progress mask, bonus and multiplier
 * texts, animator, progress border, particle effects, and curves for border scaling and emission.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.HiddenObject
{
	public class BonusBarView : MonoBehaviour
	{
		public RectTransform Container;
		public Image ProgressBarMask;
		public TextMeshProUGUI BonusText;
		public TextMeshProUGUI MultiplierText;
		public Animator Animator;
		public Transform ProgressBorder;
		public ParticleSystem ProgressParticles;
		public GameObject MaxMultiplierParticles;
		public AnimationCurve ProgressBorderScaling;
		public AnimationCurve ParticleEmission;
	}
}
