using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Cutscene;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	///     A SpotlightView is a <see cref="HighlightMask" /> with animation.
	///     You can position and resize the mask.
	/// </summary>
	public class SpotlightView : MonoBehaviour
	{
		[Header("Components:")] public RectTransform CanvasRect;
		public HighlightMask HighlightMask;

		/// <summary>
		/// Alpha that Show fades the mask up to.
		/// </summary>
		[Header("Tweaking Values:")] public float DefaultFullAlpha = 1;

		/// <summary>
		/// Durations in seconds for resize, move and fade tweens.
		/// </summary>
		public float SizeDuration = .3f;
		public float MoveDuration = .5f;
		public float FadeDuration = .3f;
	}
}
