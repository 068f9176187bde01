/*
 * Shows a localised no-gifts message in an empty friends-list card, writing it on each controller
 * update.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class NoGiftsCardState : FriendsListCardState
	{
		public NoGiftsCardState() : base(null){}
	}

	public class NoGiftsCardViewController : FriendsListCardController
	{
		[Inject] public LocalisationService LocalisationService { private get; set; }

		/// <summary>
		/// The assigned view must be a TextCardView, because any other type casts to null here.
		/// </summary>
		private TextCardView View => base.View as TextCardView;

		public NoGiftsCardViewController(){}

		public override void Update(FriendsListCardState data, int index)
		{
			View.Text.text = LocalisationService.GetText("visit_friends.friends_list.empty_gift");
		}
	}
}
