/*
 * Picks a club avatar by color, frame and logo ids, each defaulting to 1.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	[JsonConverter(typeof(ClubAvatarIdConverter))]
	public class ClubAvatarId
	{
		public int ColorId = 1;
		public int FrameId = 1;
		public int LogoId = 1;
	}
}
