/*
 * References and tuning for a hint visual: renderers, animator, a pool size, and a move lasting
 * 0.25 s by default, eased in-out circ on X and linear on Y.
 */
using UnityEngine;
using DG.Tweening;

namespace Alsanor.Adv5.PennyHunt
{
	public class HintView : MonoBehaviour
	{
		public SpriteRenderer MainRenderer;
		public TrailRenderer TrailRenderer;
		public Animator Animator;
		public int InitialPoolSize;
		public Ease MoveXEaseType = Ease.InOutCirc;
		public Ease MoveYEaseType = Ease.Linear;
		public float MoveDuration = 0.25f;
		public float InItemPunchDuration;
	}
}
