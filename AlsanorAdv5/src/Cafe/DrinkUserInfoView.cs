/*
 * Inspector references for a drink's sender panel: canvas group, avatar and name text.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.PlayerProfiles;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkUserInfoView : MonoBehaviour
	{
		public CanvasGroup CanvasGroup;
		public PlayerProfileAvatarView AvatarView;
		public TextMeshProUGUI NameTxt;
	}
}
