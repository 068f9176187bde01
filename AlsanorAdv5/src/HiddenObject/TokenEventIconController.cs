/*
 * Shows a token reward in a chest view, using the token's sprite as the icon and its amount as the
 * chest text.
 */
using UnityEngine;
using Alsanor.Adv5.UI;

namespace Alsanor.Adv5.HiddenObject
{
	public class TokenEventIconController : ChestViewController
	{
		private string tokenId;
		private int amount;

		/// <summary>
		/// Copies the token id and amount before the base Init runs, because the overrides below
		/// read them.
		/// </summary>
		public void Init(ChestView view, TokenEventIcon tokenEventIcon, RectTransform startPosition, RectTransform endPosition)
		{
			this.view = view;
			this.startPosition = startPosition;
			this.endPosition = endPosition;
			this.tokenId = tokenEventIcon.TokenId;
			this.amount = tokenEventIcon.Amount;

			Init();
		}

		protected override void InitReward()
		{
			view.RewardIcon.sprite = GetChestIconSprite();
		}

		protected override Sprite GetChestIconSprite()
		{
			// The sprite key is built from the token id, so "gem" looks up "shared_ic_gem".
			return SpriteLibraryService.GetSprite(string.Format("shared_ic_{0}", tokenId));
		}

		protected override string GetChestText()
		{
			return amount.ToString();
		}
	}
}
