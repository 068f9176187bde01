/*
 * Opens the club profile popup through the injected PopupLoader and initialises its controller
 * with the stored club.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs {

	public class ShowClubProfileCommand : ICommandAsync {

		[Inject]
		public PopupLoader PopupLoader { private get; set; }

		private readonly ClubDetail clubDetail;

		public ShowClubProfileCommand(ClubDetail clubDetail) {
			this.clubDetail = clubDetail;
		}

		public IEnumerator Execute() {
			// The callback passes the club given at construction to the controller once the popup
			// loads.
			return PopupLoader.Load< ClubProfileRoot, ClubProfileController >(true, controller => controller.Init(clubDetail));
		}

	}

}
