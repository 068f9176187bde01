/*
 * A remote player built from a user id, display name and picture URL; the given name is the
 * fallback when the profile has no APG name.
 */
namespace Alsanor.Adv5.Services
{
	public class PeerGroupUser : RemoteSocialUser
	{
		private readonly string pictureUrl;

		public PeerGroupUser(string userId, string name, string pictureUrl) {
			id = userId;
			this.pictureUrl = pictureUrl;
			SetFallbackName (name);
		}

		protected override string GetNameInternal()
		{
			return TryToGetJuneName() ?? GetAPGName();
		}

		protected override string GetPictureUrl()
		{
			return pictureUrl;
		}
	}
}
