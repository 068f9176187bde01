/*
 * Unity component holding the six member action buttons that MemberManagementPanelController
 * shows, hides and wires to handlers.
 */
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Clubs
{
	public class MemberManagementPanelView : MonoBehaviour
	{
		public SimpleButton AcceptButton;
		public SimpleButton PromoteButton;
		public SimpleButton PresidencyButton;
		public SimpleButton DeclineButton;
		public SimpleButton KickButton;
		public SimpleButton DemoteButton;
	}
}
