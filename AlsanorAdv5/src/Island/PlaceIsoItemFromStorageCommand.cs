/*
 * Places one stored iso item onto the island grid and then gives the player feedback. Execute
 * first records optional building-step tracking. It then wraps the storage removal, state
 * registration, grid placement and flower credit in one GameStateService.Save call. After that it
 * deselects, shows a floating flower number, flashes the flower HUD icon and sends placement
 * tracking. Follow-up commands are passed through InjectionService before they run.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary> Places an instance of an iso item owned by the player (e.g. from storage) onto
    ///           of the game field at the item’s current position. </summary>
    public class PlaceIsoItemFromStorageCommand : ICommand
    {
        protected readonly IsoItemState isoItem;
        /// <summary>
        /// Bucket the stored copy is taken from; its name also becomes the placement method in
        /// tracking.
        /// </summary>
        protected StorageStateService.BucketType selectedBucket;

        public PlaceIsoItemFromStorageCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        [Inject] public IGameStateService GameStateService { protected get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public InjectionService InjectionService { protected get; set; }
        [Inject] public HudViewControllerService HudViewControllerService { protected get; set; }
        [Inject] public StorageInteractionService StorageInteractionService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }

        public virtual void Execute()
        {
            // Step 1 is tracked for every inbox item, step 0 only for inbox instant upgrades.
            var isFromStorageInbox = isoItem.IsFromStorageInbox;
            if (isoItem.IsInstantUpgrade())
            {
                if (isFromStorageInbox)
                {
                    TrackBuildingStep(0);
                }
            }

            GameStateService.Save(() =>
            {
                // Exactly one unit is taken from the selected bucket. Origin is copied from
                // TempPosition before the item is added and placed, so those calls get the
                // position the player chose.
                StorageStateService.Remove(isoItem.Id, 1, selectedBucket);
                isoItem.Origin = isoItem.TempPosition;
                IsoItemStateService.Add(isoItem);
                GridMap.Place(isoItem);
                FlowerStateService.AddFlowers(isoItem.GetFlowers());
            });

            if (isFromStorageInbox)
            {
                TrackBuildingStep(1);
            }

            InjectionService.Inject(new DeselectionCommand()).Execute();

            ShowFloatingFlowers();
            HighlightHud();
            Track();
        }

        protected virtual void HighlightHud()
        {
            var controller = HudViewControllerService.GetController(ResourceType.Flower);
            // Mathf.Lerp clamps its factor to 0..1, so 0 flowers flash at 0.05, 100 flowers at
            // 0.525, and 200 or more at 1.
            controller.FlashIcon(Mathf.Lerp(.05f, 1f, isoItem.GetFlowers() / 200f));
        }

        private void ShowFloatingFlowers()
        {
            var doobers = new List<DooberResource>
            {
                new DooberResource
                {
                    Amount = isoItem.GetFlowers(),
                    Type = ResourceType.Flower,
                }
            };

            InjectionService.Inject(new ShowFloatingNumberCommand(doobers, isoItem)).Execute();
        }

        private void Track()
        {
            // The bucket name is lowercased into the tracking label, so a member Foo gives
            // "from_foo_list".
            string placementMethod = $"from_{selectedBucket.ToString().ToLower()}_list";
            InjectionService.Inject(new TrackPlaceFromStorageCommand(isoItem, StorageInteractionService.GetStorageTrackingValue(), placementMethod)).Execute();

        }

        /// <summary>
        /// Passes the step number, 0 or 1 from Execute, to TrackBuildingStepCommand together with
        /// the item.
        /// </summary>
        private void TrackBuildingStep(int level)
        {
            InjectionService.Inject(new TrackBuildingStepCommand(isoItem, level)).Execute();
        }
    }
}
