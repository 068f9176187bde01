/*
 * Limits, Facebook friends request formats and profile picture sizes for the social features.
 */
namespace Alsanor.Adv5.Core
{
	public class SocialConstants
	{
		public const int FacebookLoginRemindersMax = 5;
		public const int FacebookFriendsPageRequestLimit = 50;
		public const int ImageCacheCapacity = 50;
		public const string MinVersionVersionFriends = "0.19.0";

		public const string FacebookFetchFriendsRequest =
			"/{0}/friends?limit={1}&fields=id,name,first_name,picture.height({2}).width({2})";

		public const string FacebookPagingParamerer = "&after={0}";

		public const int AppearInFriendsListMinLevel = 2;

		public const int ProfilePictureSD = 128;
		public const int ProfilePictureHD = 150;
	}
}
