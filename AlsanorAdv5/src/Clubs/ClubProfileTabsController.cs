/*
 * Sets up the club profile tabs. Init first gives the base TabsController the highlight rect and
 * animation data, then adds the Members and Invitations tabs, each with 0 as the third argument,
 * and selects Members without animation.
 */
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
	public class ClubProfileTabsController : TabsController<ClubProfileTab>
	{
		private readonly ClubProfileRoot view;

		public ClubProfileTabsController( ClubProfileRoot view )
		{
			this.view = view;
		}

		public void Init()
		{
			Init( view.TabHighlightRect, view.TabAnimationData );

			AddTab( view.TabMembers,                ClubProfileTab.Members,                 0 );
			AddTab( view.TabInvitations,			ClubProfileTab.Invitations,				0 );
			
			SetCategoryImmediate( ClubProfileTab.Members );
		}
	}
}
