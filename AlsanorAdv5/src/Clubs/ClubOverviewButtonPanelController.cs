/*
 * Drives the button strip of the club overview screen. Init stores the club and, only when the
 * club is the player's own, fetches the player's member record. It then wires click handlers,
 * picks which buttons to show, fills their localised labels and collapses the extra options panel
 * without animation. If a member record is held, More is shown and Edit, Leave and Delete depend
 * on the player's permissions; for any other club only Join can appear, and only when joining is
 * allowed. Join, Leave and Delete run injected commands, while Edit closes the profile and opens
 * the creation popup prefilled for editing.
 */
using DG.Tweening;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
	public class ClubOverviewButtonPanelController
	{
		[Inject] public InjectionService        InjectionService        { private get; set; }
		[Inject] public LocalisationService     LocalisationService     { private get; set; }
		[Inject] public ClubDetailsService      ClubDetailsService      { private get; set; }
		[Inject] public ClubsService            ClubsService            { private get; set; }
		[Inject] public PopupLoader             PopupLoader             { private get; set; }
		[Inject] public ClubProfileController   ClubProfileController   { private get; set; }

		private ClubDetail                clubDetail;
		/// <summary>
		/// Set only when the club is the player's own. InitButtons branches on its HasValue, and
		/// the Can checks read Value directly.
		/// </summary>
		private OptionalResult<ClubMember> player;
		private bool                       isAdditionalOptionsVisible;
		
		private readonly ClubOverviewView view;

		public ClubOverviewButtonPanelController( ClubOverviewView view )
		{
			this.view = view;
		}

		public void Init( ClubDetail club )
		{
			clubDetail = club;

			if ( ClubsService.IsPlayersClub( clubDetail ) )
			{
				player = ClubDetailsService.GetPlayersMemberData( clubDetail );
			}

			// Each Init call adds one more listener per button, so running Init twice on the same
			// view would fire every handler twice per click.
			AddListeners();
			InitButtons();
			InitText();
			// Passing useTween false snaps the panel's scale to zero, so the panel starts
			// collapsed with no hide animation when the screen opens.
			SetAdditionalOptionsVisible( false, false );
		}

		private void InitText()
		{
			view.JoinButton.text             = LocalisationService.GetText( "clubs.btn_join" );
			view.MoreButton.text             = LocalisationService.GetText( "clubs.btn_more" );
			view.AlreadyJoinedButton.text    = LocalisationService.GetText( "clubs.label_joined" );
			view.EditButton.text             = LocalisationService.GetText( "clubs.btn_edit" );
		}

		private void AddListeners()
		{
			view.JoinButton.onClick.AddListener( OnJoinButton );
			view.EditButton.onClick.AddListener( OnEditButton );
			view.MoreButton.onClick.AddListener( OnMoreButton );
			view.LeaveButton.onClick.AddListener( OnLeaveButton );
			view.DeleteButton.onClick.AddListener( OnDeleteButton );
		}

		private void InitButtons()
		{
			if ( player.HasValue )
			{
				InitPlayersClubButtons();
			}
			else
			{
				InitOtherClubButtons();
			}
		}
		
		private void InitPlayersClubButtons()
		{
			view.JoinButton.gameObject.SetActive( false );
			view.MoreButton.gameObject.SetActive( true );
			view.EditButton.gameObject.SetActive( CanEditClub() );
			view.AlreadyJoinedButton.gameObject.SetActive( player.Value.IsMember() );
			view.LeaveButton.gameObject.SetActive( CanLeaveClub() );
			view.DeleteButton.gameObject.SetActive( CanDeleteClub() );
		}
		
		private void InitOtherClubButtons()
		{
			view.JoinButton.gameObject.SetActive( ClubDetailsService.CanJoin( clubDetail ) );
			view.AlreadyJoinedButton.gameObject.SetActive( false );
			view.EditButton.gameObject.SetActive( false );
			view.MoreButton.gameObject.SetActive( false );
		}

		private void OnJoinButton()
		{
			// The command is injected before it runs. Its Execute coroutine is started with a
			// token created from the view, so the command's run is tied to this screen.
			InjectionService.Inject<JoinClubAndUpdateProfileCommand>( new JoinClubAndUpdateProfileCommand( clubDetail.Id ) )
				.Execute().StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
		}

		private void OnEditButton()
		{
			// The current club values are copied into a creation payload. Both the local and UTC
			// meeting hours are carried in the metadata, so the editor opens with the club as it
			// stands.
			var creationData = new ClubCreationData
			{
				Name        = clubDetail.Name,
				Description = clubDetail.Description,
				Status      = clubDetail.Status,
				Metadata = new ClubDetailMetadata
				{
					Language        = clubDetail.Language,
					AvatarId        = clubDetail.AvatarId,
					MeetingTime     = clubDetail.MeetingTimeInHours,
					MeetingTimeUtc  = clubDetail.MeetingTimeInHoursUtc,
					TimeZone        = clubDetail.TimeZone,
				}
			};

			// The profile is closed before the popup loads. The load is started without a view
			// token because the view is being closed.
			ClubProfileController.Close();
			PopupLoader.Load<ClubCreationConfirmationRoot, ClubCreationConfirmationController>( true, 
				controller => controller.InitForEditing( clubDetail.Id, creationData ) ).StartAndCatch();
		}

		private void OnMoreButton()
		{
			SetAdditionalOptionsVisible( !isAdditionalOptionsVisible );
		}

		private void OnLeaveButton()
		{
			InjectionService.Inject<LeaveClubAndUpdateProfileCommand>( new LeaveClubAndUpdateProfileCommand( clubDetail.Id ) )
				.Execute().StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
		}

		private void OnDeleteButton()
		{
			InjectionService.Inject<DeleteClubAndCloseProfileCommand>( new DeleteClubAndCloseProfileCommand( clubDetail.Id ) )
				.Execute().StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
		}

		private void SetAdditionalOptionsVisible( bool isVisible, bool useTween = true )
		{
			isAdditionalOptionsVisible = isVisible;

			if ( useTween )
			{
				// The tween runs for 0.25 seconds: DOHide when collapsing and DOShow when
				// expanding.
				var setVisibleTween = !isVisible ? view.AdditionalOptionsContainer.DOHide( 0.25F ) : view.AdditionalOptionsContainer.DOShow( 0.25F );
				
				// More is disabled, the tween is awaited and More is enabled again. A tap during
				// the 0.25 seconds therefore cannot start a second, overlapping tween.
				Coroutines.Coroutines
				.Empty()
				.ContinueWith( () =>
				{
					var interactable = false;
					view.MoreButton.interactable = interactable;
					return interactable;
				})
					.ContinueWith( () => setVisibleTween.Await() )
				.ContinueWith( () =>
				{
					var interactable = true;
					view.MoreButton.interactable = interactable;
					return interactable;
				})
				.StartAndCatch( GameObjectCancelation.CreateCancelationToken( view ) );
			}
			else
			{
				// Without a tween, scale zero hides the container outright and scale one shows it
				// at full size.
				view.AdditionalOptionsContainer.localScale = !isVisible ? UnityEngine.Vector3.zero : UnityEngine.Vector3.one;
			}
		}

		/// <summary>
		/// player.Value is read with no HasValue check. These checks are only reached from
		/// InitPlayersClubButtons, after InitButtons has confirmed a value.
		/// </summary>
		private bool CanEditClub()
		{
			return player.Value.HasPermission( ClubPermission.EditClub );
		}

		private bool CanDeleteClub()
		{
			return player.Value.HasPermission( ClubPermission.DeleteClub );
		}
		
		private bool CanLeaveClub()
		{
			return player.Value.HasPermission( ClubPermission.LeaveClub );
		}
	}
}
