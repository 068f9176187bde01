using System;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Shows one friend of the friends list; its visit button hands the friend to the list's
	/// visit action.
	/// </summary>
	public class ProfileCardViewController : FriendsListCardController
	{
		private readonly Action<ISocialUser> onVisit;

		[Inject] public SocialFriendsService SocialFriendsService { private get; set; }
		[Inject] public VisitFriendsStateService VisitFriendsStateService { private get; set; }

		public ProfileCardViewController(Action<ISocialUser> onVisit)
		{
			this.onVisit = onVisit;
		}

		public ISocialUser SocialUser { get; private set; }

		public new ProfileCardView View => base.View as ProfileCardView;

		public override void Update(FriendsListCardState data, int index)
		{
			SocialUser = data.SocialUser.HasValue ? data.SocialUser.Value : null;
			if (SocialUser == null)
			{
				return;
			}

			View.NameText.text = SocialFriendsService.GetFullName(SocialUser);
			// The visit-friends tutorial's character has no profile, so no level.
			var remoteUser = SocialUser as RemoteSocialUser;
			View.LevelText.text = remoteUser != null && !remoteUser.HasValidProfile() ? string.Empty : SocialUser.GetJuneLevel().ToString();
			View.ShrubPlacedMark.SetActive(VisitFriendsStateService.GetCurrentPlacedShrub(SocialUser.GetSbsUserId()).HasValue);
			View.VisitButton.onClick.RemoveAllListeners();
			View.VisitButton.onClick.AddListener(() => onVisit(SocialUser));
		}
	}
}
