/*
 * Holds the spotlight sizes for the HUD, name and avatar stages of the player profile tutorial,
 * plus the HUD speech bubble offset.
 */
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
	public static class PlayerProfileTutorialConstants
	{
		public static readonly Vector2 HudSpotlightSize = new Vector2(200, 200);
		public static readonly Vector2 NameSpotlightSize = new Vector2(1480f, 245f);
		public static readonly Vector2 AvatarSpotlightSize = new Vector2(600f, 600f);

		public static readonly Vector3 SpeechBubbleHudOffset = new Vector3(0f, -65f, 0f);
	}
}
