/*
 * A floating tooltip shown over an item whose region GridMap reports as surrounded, placed at the
 * centre of the item's grid footprint.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class RegionNotAdjacentTooltipController : FloatingTooltipController
    {
        [Inject]
        public LocalisationService LocalisationService { get; set; }

        protected override string LocalizedText => LocalisationService.GetText("iso.onScreen.region_not_adjacent");

        protected override Vector3 WorldPosition
        {
            get
            {
                return Grid.WorldPositionUsingAlignment(IsoItem.Origin, IsoItem.Config.Size, Alignment.Center);
            }
        }

        public override bool DoesRespond()
        {
            // The base conditions must hold too; the surrounded check runs only when they do.
            return base.DoesRespond() && GridMap.IsRegionSurrounded(IsoItem);
        }
    }
}
