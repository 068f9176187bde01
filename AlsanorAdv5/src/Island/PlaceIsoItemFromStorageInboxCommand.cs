/*
 * Places an iso item from the storage inbox bucket and plays its unwrap celebration. The
 * constructor points the inherited placement at the Inbox bucket. Execute hands the challenge-task
 * progress and the base placement to one game-state save. It then marks the item as celebrating,
 * swaps its construction for an unwrap-bow construction, starts downloading its final visuals and
 * plays a finish sound. A coroutine chain waits a fixed delay and flies a flower doober from the
 * item's view. Only then does it clear the celebration flag and, if requested, update max flowers
 * and fire the placement-finished feature trigger.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Island
{
    public class PlaceIsoItemFromStorageInboxCommand : PlaceIsoItemFromStorageCommand, ICommand
    {
        /// <summary>
        /// When false, the chain skips the max-flowers update and the feature trigger, but it still
        /// clears the celebration flag.
        /// </summary>
        readonly bool shouldUpdateFlowers;

        public PlaceIsoItemFromStorageInboxCommand(IsoItemState isoItem, bool updateFlowers) :
            base(isoItem)
        {
            selectedBucket = Alsanor.Adv5.Services.StorageStateService.BucketType.Inbox;
            shouldUpdateFlowers = updateFlowers;
        }

        [Inject]
        public IslandConstructionController IslandConstructionController { private get; set; }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        [Inject]
        public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject]
        public IslandIsoItemDownloader IslandIsoItemDownloader { private get; set; }

        [Inject]
        public AudioService AudioService { private get; set; }

        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }

        [Inject]
        public FeatureTriggerController FeatureTriggerController { private get; set; }

        public override void Execute()
        {
            // The challenge progress and the base placement go into the same Save callback, so
            // they are persisted together.
            GameStateService.Save(
                () =>
                {
                    ChallengesStateService.ProgressTask(ChallengesStateService.TasksMeta.PlaceIso);
                    base.Execute();
                }
            );

            // Set before the visual swap and cleared only in the last step of the coroutine chain
            // below, so it spans the whole celebration.
            isoItem.IsCelebrationInProgress = true;

            IslandConstructionController.AddUnwrapBowConstruction(isoItem);
            IslandConstructionController.RemoveConstruction(isoItem, true);
            IslandIsoItemDownloader.DownloadAndSwapVisuals(isoItem);
            AudioService.PlaySFX(AudioId.iso_construction_finish);

            // The inner chain waits the delay and then runs the doober, with the flower amount
            // read from GetFlowers at that point. The outer chain runs the cleanup after the
            // doober coroutine ends. StartAndCatch launches it all without Execute waiting for it.
            Alsanor.Coroutines.Coroutines.ContinueWith(
                Alsanor.Coroutines.Coroutines.ContinueWith(
                    Alsanor.Coroutines.Coroutines.Yield(AwaitConstants.WaitOnePointEightSeconds),
                    () => ShowFlowersDoober(isoItem.GetFlowers())
                ),
                () =>
                {
                    isoItem.IsCelebrationInProgress = false;
                    if (shouldUpdateFlowers)
                    {
                        InjectionService.Inject(new UpdateMaxFlowersCommand()).Execute();
                        FeatureTriggerController.Trigger(TriggerOrigin.IsoItemPlacementFinished);
                    }
                }
            ).StartAndCatch();
        }

        /// <summary>
        /// Returns the doober fly coroutine, or an empty coroutine when the item has no view
        /// controller. In that case no flowers fly, but the chain still goes on to the cleanup
        /// step.
        /// </summary>
        IEnumerator ShowFlowersDoober(int amount)
        {
            var viewController = IsoItemViewControllerService.GetViewController(isoItem);
            if ( viewController == null)
            {
                return Alsanor.Coroutines.Coroutines.Empty();
            }

            var resource = new DooberResource
            {
                Type = ResourceType.Flower,
                Amount = amount
            };
            // The doober starts at the item's view center, taken from world space into screen
            // space through the isometric camera.
            var spawnWorldPosition = viewController.GetViewCenterPosition();
            var spawnScreenPosition = IslandIsometryController.SceneRoot.IsoCamera.WorldToScreenPoint(spawnWorldPosition);
            // The sorting order is copied from the island UI canvas so the doober draws at that
            // canvas's layer. BlockInput false leaves input usable during the flight.
            var config = new DooberFlyConfig
            {
                Direction    = DooberFlyDirection.ToResource,
                Resource     = resource,
                ScreenPos    = spawnScreenPosition,
                SortingOrder = IslandUIController.SceneRoot.Canvas.sortingOrder,
                ShowFlourish = true,
                BlockInput   = false
            };

            var dooberCommand = InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, config));
            return dooberCommand.Execute();
        }

        /// <summary>
        /// Overridden with an empty body, so this command highlights nothing on the HUD.
        /// </summary>
        protected override void HighlightHud()
        {
        }
    }
}
