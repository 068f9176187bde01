/*
 * Holds the social user for one club member entry.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs {
	public class MemberDetail {
		public ISocialUser User;
	}
}
