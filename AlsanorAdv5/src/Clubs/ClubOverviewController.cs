/*
 * Fills the club overview screen for one club. Init creates the avatar controller and the button
 * panel controller, both working on the same view, and passes each through injection before
 * initialising it. It then writes the club's name, description and labelled detail fields.
 * Language, meeting time and type are formatted by ClubDetailsService, and the field labels come
 * from localisation.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs
{
	public class ClubOverviewController
	{
		[Inject] public InjectionService        InjectionService        { private get; set; }
		[Inject] public LocalisationService     LocalisationService     { private get; set; }
		[Inject] public ClubDetailsService      ClubDetailsService      { private get; set; }

		private ClubOverviewButtonPanelController buttonPanelController;
		private ClubAvatarViewController          clubAvatarViewController;
		private ClubDetail                        clubDetail;
		
		private readonly ClubOverviewView view;

		public ClubOverviewController( ClubOverviewView view )
		{
			this.view = view;
		}

		public void Init( ClubDetail club )
		{
			clubDetail = club;

			// The child is built with new and then passed to Inject, so its [Inject] properties
			// are filled before Init uses them.
			clubAvatarViewController = InjectionService.Inject( new ClubAvatarViewController( view.Avatar ) );
			clubAvatarViewController.Init( club.AvatarId );
			
			buttonPanelController = InjectionService.Inject( new ClubOverviewButtonPanelController( view ) );
			buttonPanelController.Init( club );
			
			InitOverviewText();
		}
		
		private void InitOverviewText()
		{
			view.Name.text                  = clubDetail.Name;
			view.Description.text           = clubDetail.Description;

			// League points always show this fixed text rather than any value from the club.
			view.LeaguePoints.text          = "N/A";
			view.LeaguePointsLabel.text     = LocalisationService.GetText( "clubs.league_points" );

			view.Language.text              = ClubDetailsService.GetLanguageFormatted( clubDetail );
			view.LanguageLabel.text         = LocalisationService.GetText( "clubs.language" );
			
			view.MeetingTime.text           = ClubDetailsService.GetMeetingTimeFormatted( clubDetail );
			view.MeetingTimeLabel.text      = LocalisationService.GetText( "clubs.meetingtime" );
			
			view.Type.text                  = ClubDetailsService.GetTypeFormatted( clubDetail );
			view.TypeLabel.text             = LocalisationService.GetText( "clubs.type" );
		}

	}
}
