/*
 * Handles the seasonal HUD element. It plays the view's tween while a reward is pending and
 * rewinds it otherwise, and it sets the icon to the registry's filled seasonal sprite. Init and
 * both TweenResource overrides are empty.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using DG.Tweening;

namespace Alsanor.Adv5.IslandUI
{
	public class SeasonalButtonHudViewController : HudViewController
	{
		[Inject]
		public SeasonalSpriteRegistry SeasonalSpriteRegistry { private get; set; }

		/// <summary>
		/// Casts with as, so it is null if the controlled view is not a SeasonalButtonHudView.
		/// </summary>
		private SeasonalButtonHudView view { get { return controlledView as SeasonalButtonHudView; } }

		public override void Init()
		{
		}

		public void UpdateRewardState(bool hasReward)
		{
			if (hasReward)
			{
				view.TweenAnimation.DOPlay();
			}
			else
			{
				view.TweenAnimation.DORewind();
			}
		}

		public void UpdateSeasonalIcon()
		{
			// Called after seasonal assets are downloaded, so the registry can supply this sprite.
			view.Icon.sprite = SeasonalSpriteRegistry.GetSprite("seasonal_icon_filled");
		}

		protected override void TweenResource(float duration)
		{
		}

		protected override void TweenResource(int addValue, float duration)
		{
		}
	}
}
