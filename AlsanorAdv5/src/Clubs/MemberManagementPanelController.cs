/*
 * Controls the action buttons for one club member as seen by the viewing player. Init stores the
 * viewer's optional member record and the target member. Each action button's visibility comes
 * from one of the viewer's permissions combined with the target's role, while Accept and Decline
 * are hidden, and the click handlers are wired last. Each action runs an injected command for the
 * target member inside ToggleInputWhileAwaitingCoroutine on its own button, started with a token
 * created from the view.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
	public class MemberManagementPanelController
	{
		[Inject] public InjectionService InjectionService { private get; set; }

		/// <summary>
		/// This may be empty. In that case every Can check returns false and all four action
		/// buttons stay hidden.
		/// </summary>
		private OptionalResult<ClubMember> player;
		private ClubMember                 clubMember;

		private readonly MemberManagementPanelView view;

		public MemberManagementPanelController( MemberManagementPanelView view )
		{
			this.view = view;
		}

		public void Init( OptionalResult<ClubMember> player, ClubMember clubMember )
		{
			this.clubMember = clubMember;
			this.player     = player;

			view.PromoteButton.gameObject.SetActive( CanPromoteToOfficer() );
			view.DemoteButton.gameObject.SetActive( CanDemoteOfficer() );
			view.PresidencyButton.gameObject.SetActive( CanPromoteToPresident() );
			view.KickButton.gameObject.SetActive( CanKickMember() );
			// Init always hides Decline and Accept, whatever the roles involved.
			view.DeclineButton.gameObject.SetActive( false );
			view.AcceptButton.gameObject.SetActive( false );
			
			// Listeners are added on every Init call, so calling Init again on the same view
			// stacks a second handler on each button.
			AddListeners();
		}

		private void AddListeners()
		{
			view.PromoteButton.onClick.AddListener( OnPromoteButton );
			view.DemoteButton.onClick.AddListener( OnDemoteButton );
			view.PresidencyButton.onClick.AddListener( OnPresidencyButton );
			view.KickButton.onClick.AddListener( OnKickButton );
			view.DeclineButton.onClick.AddListener( OnDeclineButton );
			view.AcceptButton.onClick.AddListener( OnAcceptButton );
		}

		private void OnPromoteButton()
		{
			// The command is built inside the lambda given to the button's helper. The coroutine
			// that comes back is what gets started.
			view.PromoteButton.ToggleInputWhileAwaitingCoroutine( () => InjectionService
				.Inject<PromoteMemberAndUpdateProfileCommand>( new PromoteMemberAndUpdateProfileCommand( clubMember ) ).Execute() )
				.StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
		}
		
		private void OnDemoteButton()
		{
			view.DemoteButton.ToggleInputWhileAwaitingCoroutine( () => InjectionService
				.Inject<DemoteOfficerAndUpdateProfileCommand>( new DemoteOfficerAndUpdateProfileCommand( clubMember ) ).Execute() )
				.StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
		}
		
		private void OnPresidencyButton()
		{
			view.PresidencyButton.ToggleInputWhileAwaitingCoroutine( () => InjectionService
				.Inject<TransferPresidencyAndUpdateProfileCommand>( new TransferPresidencyAndUpdateProfileCommand( clubMember ) ).Execute() )
				.StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
		}
		
		private void OnKickButton()
		{
			view.KickButton.ToggleInputWhileAwaitingCoroutine( () => InjectionService
				.Inject<RemoveMemberAndUpdateProfileCommand>( new RemoveMemberAndUpdateProfileCommand( clubMember ) ).Execute() )
				.StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
		}
		
		private void OnDeclineButton()
		{
		}
		
		private void OnAcceptButton()
		{
			
		}

		private bool CanPromoteToOfficer()
		{
			// && short-circuits, so player.Value is read only when HasValue is true. For example,
			// a viewer with PromoteMember looking at a moderator sees no Promote button, because
			// the target fails IsMember.
			return player.HasValue && player.Value.HasPermission( ClubPermission.PromoteMember ) && clubMember.IsMember();
		}
		
		private bool CanDemoteOfficer()
		{
			return player.HasValue && player.Value.HasPermission( ClubPermission.DemoteOfficer ) && clubMember.IsModerator();
		}
		
		private bool CanPromoteToPresident()
		{
			// Transferring the presidency is gated by the PromoteOfficer permission and needs the
			// target to pass IsModerator, the same role test that Demote uses.
			return player.HasValue && player.Value.HasPermission( ClubPermission.PromoteOfficer ) && clubMember.IsModerator();
		}
		
		private bool CanKickMember()
		{
			// Kick applies the same IsMember target test as Promote, so moderators never get a
			// Kick button here.
			return player.HasValue && player.Value.HasPermission( ClubPermission.RemoveMember ) && clubMember.IsMember();
		}
	}
}
