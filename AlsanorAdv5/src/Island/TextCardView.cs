/*
 * Adds a TextMeshPro text field to the friends-list card view, keeping the base CanvasGroup and
 * null scaler.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;


namespace Alsanor.Adv5.Island
{
	public class TextCardView : FriendsListCardView
	{
		public TextMeshProUGUI Text;

		public override CanvasGroup CanvasGroup => canvasGroup;

		public override HorizontalCellViewScaler Scaler => null;
	}
}
