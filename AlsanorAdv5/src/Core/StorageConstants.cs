/*
 * Timing values and position offsets for the storage screen's slide, scroll, fly and
 * category-switch animations.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	public static class StorageConstants
	{
		public const float SlideInAnimationDuration = .3f;
		public const float SlideOutAnimationDuration = .3f;
		public const float SwitchCategoryDuration = .5f;
		public const float MessageTransitionDuration = .3f;

		public const float ScrollDuration = .2f;

		public const float FlyAnimationDuration = .3f;

		public static readonly Vector2 CargoShipTopOffset = new Vector2(-69f, -5.4f);
		public static readonly Vector2 CargoShipCenterOffset = new Vector2(-113.7f, 143.6f);

		/// <summary>
		/// The two multipliers, 0.4 and 0.6, sum to 1.0.
		/// </summary>
		public const float CategoryFadeOutMultiplier = 0.4f;
		public const float CategoryFadeInMultiplier = 0.6f;
	}
}
