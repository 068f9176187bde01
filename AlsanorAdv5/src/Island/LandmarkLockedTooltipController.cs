/*
 * A floating tooltip for a locked landmark. Its text explains what unlocks the item, and it floats
 * over the centre of the item's rendered bounds.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class LandmarkLockedTooltipController : FloatingTooltipController
    {
        [Inject]
        public LocalisationService LocalisationService { get; set; }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { get; set; }

        protected override string LocalizedText
        {
            get
            {
                // Without an iso item requirement, the text names the unlock chapter; otherwise it
                // names the item that must be unlocked first.
                if (!IsoItem.Config.HasIsoItemUnlockRequirement())
                {
                    return LocalisationService.GetText("tooltip.landmark.unlock_info", "chapter_number", IsoItem.Config.Unlock.Chapter);
                }
                else
                {
                    return LocalisationService.GetText("tooltip.landmark.unlock_previous", "iso_item", LocalisationService.GetIsoItemName(IsoItem.Config.Unlock.IsoItemId));
                }
            }
        }
        protected override Vector3 WorldPosition => IsoItemViewControllerService.GetViewController(IsoItem).View.Item.bounds.center;
    }
}
