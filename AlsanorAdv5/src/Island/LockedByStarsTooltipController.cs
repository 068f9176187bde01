/*
 * Floating tooltip for an item whose config is not yet unlocked, shown only while not cooling
 * down. Its localized text carries a stars icon string and the number of stars needed. It floats
 * at the world position of the item's view.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class LockedByStarsTooltipController : FloatingTooltipController
	{
		/// <summary>
		/// Passed as the amount value of the localized text.
		/// </summary>
		private readonly int starsToUnlock;

		public LockedByStarsTooltipController(int starsToUnlock) {
			this.starsToUnlock = starsToUnlock;
		}

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		[Inject]
		public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		public override bool DoesRespond() {
			return !isCoolingDown && !SceneStateService.IsIsoItemUnlocked(IsoItem.Config);
		}

		protected override string LocalizedText{
			get { return LocalisationService.GetText("popup.visit_friends.locked_get_more_stars",
					"icon_stars", TextMeshProConstants.Stars.ToFormattedString(),
					"amount", starsToUnlock); }
		}

		protected override Vector3 WorldPosition{
			get { return IsoItemViewControllerService.GetViewController(IsoItem).View.transform.position; }
		}
	}
}
