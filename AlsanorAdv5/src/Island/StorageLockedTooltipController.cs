/*
 * Floating tooltip shown while storage has not reached its unlock chapter and the tooltip is not
 * cooling down. Its text names that chapter from the constants config. It floats at the item
 * view's position, shifted by the cargo ship centre offset.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class StorageLockedTooltipController : FloatingTooltipController
	{
		[Inject]
		public LocalisationService LocalisationService { get; set; }

		[Inject]
		public IsoItemViewControllerService IsoItemViewControllerService { get; set; }

		[Inject]
		public ConstantsConfigService ConstantsConfigService { get; set; }

		[Inject]
		public StorageStateService StorageStateService { get; set; }

		public override bool DoesRespond() {
			return !isCoolingDown && !StorageStateService.HasReachedUnlockChapter();
		}

		protected override string LocalizedText{
			get { return LocalisationService.GetText("tooltip.storage.unlock_info", "chapter_number", ConstantsConfigService.StorageConstantsConfig.UnlockChapter); }
		}

		protected override Vector3 WorldPosition{
			// The 2D offset is widened to a Vector3 with zero z before being added.
			get { return IsoItemViewControllerService.GetViewController(IsoItem).View.transform.position + (Vector3)StorageConstants.CargoShipCenterOffset; }
		}
	}
}
