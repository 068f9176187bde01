using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.UI
{
	/// <summary>
	/// Shows a chest of the chest drawer: its icon, its text and its reward, flying from its start
	/// position to its end position. A subclass says which icon, text and reward.
	/// </summary>
	public abstract class ChestViewController
	{
		private const float MoveDuration = 0.5f;

		protected ChestView view;
		protected RectTransform startPosition;
		protected RectTransform endPosition;

		[Inject]
		public SpriteLibraryService SpriteLibraryService { protected get; set; }

		protected void Init()
		{
			view.ChestIcon.sprite = GetChestIconSprite();
			view.ChestText.text = GetChestText();
			InitReward();

			view.ChestTransform.position = startPosition.position;
			view.ChestTransform.DOMove(endPosition.position, MoveDuration);
		}

		protected abstract void InitReward();

		protected abstract Sprite GetChestIconSprite();

		protected abstract string GetChestText();
	}
}
