/*
 * Turns long-press events on the island into storage actions. A started hold shows an indicator at
 * the pointer, an accepted hold opens the storage with the "long_tap" source and hides the
 * indicator, and a cancelled hold hides it. Start and accept act only while IsStorageAllowed
 * holds, which needs an interaction mode other than placement and the storage to be enabled.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Island
{
    public class IslandHoldController
    {
        [Inject]
        public InjectionService InjectionService { get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { get; set; }

        [Inject]
        public StorageStateService StorageStateService { get; set; }

        public void OnHoldAccepted(PointerEventData eventData)
        {
            if (IsStorageAllowed())
            {
                InjectionService.Inject(new OpenStorageCommand("long_tap")).Execute().StartAndCatch();
                InjectionService.Inject(new HideIslandHoldIndicatorCommand()).Execute();
            }
        }

        public void OnHoldCancelled(PointerEventData eventData)
        {
            // Hides without checking IsStorageAllowed, so an indicator shown earlier is removed
            // even if storage became unavailable during the hold.
            InjectionService.Inject(new HideIslandHoldIndicatorCommand()).Execute();
        }

        public void OnHoldStarted(PointerEventData eventData, float holdDuration)
        {
            if (IsStorageAllowed())
            {
                InjectionService.Inject(new ShowIslandHoldIndicatorCommand(eventData.position, holdDuration)).Execute();
            }
        }

        public bool IsStorageAllowed()
        {
            return IsoItemInteractionService.GetMode() != IsoItemInteractionMode.PlacementMode
                   && StorageStateService.IsStorageEnabled();
        }
    }
}
