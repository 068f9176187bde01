/*
 * Groups the resolved color and sprites that make up one club avatar.
 */
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class ClubAvatarAssets
	{
		public Color Color;
		public Sprite Logo;
		public Sprite Frame;
		public Sprite FrameMask;
	}
}
