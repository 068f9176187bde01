/*
 * Unity component holding the references assigned in the inspector for the club overview screen.
 * The overview text fields are filled by ClubOverviewController, and the buttons and options
 * container are driven by ClubOverviewButtonPanelController.
 */
using Adv5.Alsanor.Clubs;
using TMPro;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Clubs
{
	public class ClubOverviewView : MonoBehaviour
	{
		[Header( "Overview" )]
		public ClubAvatarView          Avatar;
		public TextMeshProUGUI         Name;
		public TextMeshProUGUI         Description;

		public TextMeshProUGUI         LeaguePoints;
		public TextMeshProUGUI         LeaguePointsLabel;
		
		public TextMeshProUGUI         Language;
		public TextMeshProUGUI         LanguageLabel;
		
		public TextMeshProUGUI         MeetingTime;
		public TextMeshProUGUI         MeetingTimeLabel;
		
		public TextMeshProUGUI         Type;
		public TextMeshProUGUI         TypeLabel;
		
		[Header( "Buttons" )]
		public SimpleButton            JoinButton;
		public SimpleButton            AlreadyJoinedButton;
		public SimpleButton            EditButton;
		public SimpleButton            MoreButton;
		
		[Header( "Additional Options" )]
		public SimpleButton		       LeaveButton;
		public SimpleButton		       DeleteButton;
		/// <summary>
		/// The button panel sets this container's scale, either instantly or through a tween, to
		/// show or hide the extra options.
		/// </summary>
		public RectTransform           AdditionalOptionsContainer;
	}
}
