using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// A friend's card in the friends list: name, level, the visit button, and the mark shown
	/// while the player's shrub for that friend is still in its cooldown.
	/// </summary>
	public class ProfileCardView : FriendsListCardView
	{
		public TextMeshProUGUI NameText;
		public TextMeshProUGUI LevelText;
		public Button VisitButton;
		public GameObject ShrubPlacedMark;
	}
}
