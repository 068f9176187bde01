/*
 * Joins the given club through the injected ClubsService and yields the service's
 * ClubResponseResult as the command's result.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs {
	public class JoinClubCommand : IResultCommandAsync< ClubResponseResult > {

		[Inject]
		public ClubsService ClubsService { private get; set; }

		private readonly ClubDetail club;

		public JoinClubCommand(ClubDetail club) {
			this.club = club;
		}

		public IEnumerator< ClubResponseResult > Execute() {
			// ContinueWith unwraps the joined response into its Result field.
			return ClubsService.JoinClub(club.Id).ContinueWith(joined => joined.Result);
		}

	}
}
