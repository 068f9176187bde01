/*
 * Scene references for a shrub-clearing context menu: a player avatar with its container, title
 * and body texts, and close, clear and visit buttons.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;

namespace Alsanor.Adv5.Island
{
	public class ContextMenuClearShrubsView : MonoBehaviour
	{
		public GameObject PlayerAvatarContainer;
		public PlayerProfileAvatarView PlayerAvatar;
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI BodyText;
		public SimpleButton CloseButton;
		public SimpleButton ClearButton;
		public SimpleButton VisitButton;
	}
}
