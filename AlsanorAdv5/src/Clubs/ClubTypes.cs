/*
 * Club profile tabs and an internal list contract: coroutine display of a club, input toggling and
 * hiding.
 */
namespace Alsanor.Adv5.Clubs {
	public enum ClubProfileTab {
		Members = 0,
		Applications = 1,
		Invitations = 2,
	}

	internal interface IClubProfileListController {
		System.Collections.IEnumerator Display(Alsanor.Adv5.Services.ClubDetail club);

		void SetInputActive(bool isActive);

		void Hide();
	}
}
