/*
 * Ends the aviary incubation upgrade and moves the landmark into the hatching phase. Execute reads
 * the bird and the current phase config, refreshes tooltips, removes the construction from the iso
 * item and marks the item as celebrating. It then starts the flower reward effects and saves the
 * new state. The celebration flag is cleared only when the flower fly animation completes, so the
 * saved state and the animation finish independently. UpdateUserState is virtual so a subclass can
 * change what is saved.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Aviary
{
    public class FinishIncubationAndStartHatchingCommand : ICommand
    {
        protected readonly IsoItemState isoItem;

        public FinishIncubationAndStartHatchingCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        [Inject] public IGameStateService GameStateService { protected get; set; }

        [Inject] public AviaryStateService AviaryStateService { protected get; set; }

        [Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }

        [Inject] public IslandConstructionController IslandConstructionController { private get; set; }

        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject] public IslandUIController IslandUIController { private get; set; }

        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        [Inject] public InjectionService InjectionService { protected get; set; }

        [Inject] public FlowerStateService FlowerStateService { protected get; set; }

        public virtual void Execute()
        {
            var birdType = (BirdType) AviaryStateService.GetBird();
            // Read before the save that switches to hatching. Execute uses .Value without a check,
            // so a current phase config must exist.
            var birdPhaseConfig = AviaryStateService.GetCurrentBirdPhaseConfig();

            IslandTooltipsController.Refresh();

            IslandConstructionController.RemoveConstruction(isoItem, false);
            isoItem.IsCelebrationInProgress = true;

            StartUpgradeRewardSequence(birdPhaseConfig.Value.Flowers);
            UpdateUserState(birdType, birdPhaseConfig.Value.Flowers);
        }

        protected virtual void UpdateUserState(BirdType birdType, int flowersToAdd)
        {
            // All changes happen inside one Save call, which adds the same flower amount to the
            // landmark's BaseFlowers and to the global flower count.
            GameStateService.Save(() =>
            {
                isoItem.IsUpgradeInProgress = false;
                isoItem.LastUpgradeFinished = DateTime.MinValue;
                AviaryStateService.SetHatchingPhaseInProgress();
                isoItem.BaseFlowers += flowersToAdd;
                FlowerStateService.AddFlowers(flowersToAdd);
            });
        }

        private void StartUpgradeRewardSequence(int flowersToAdd)
        {
            var isoItemViewController = IsoItemViewControllerService.GetViewController(isoItem);
            var isoItemWorldPosition = isoItemViewController.GetViewCenterPosition();

            ShowFlowersFloatingNumber(flowersToAdd);

            ShowFlowersDoober(flowersToAdd, isoItemWorldPosition).StartAndCatch(
                GameObjectCancelation.CreateCancelationToken(IslandUIController.SceneRoot));
        }

        private void ShowFlowersFloatingNumber(int amount)
        {
            // The floating number shows the same flower amount over the iso item that the doober
            // then flies.
            var resources = new List<DooberResource>
            {
                new DooberResource {Type = ResourceType.Flower, Amount = amount}
            };

            InjectionService.Inject(new ShowFloatingNumberCommand(resources, isoItem))
                .Execute();
        }

        private System.Collections.IEnumerator ShowFlowersDoober(int amount, Vector3 isoItemWorldPosition)
        {
            var resource = new DooberResource {Type = ResourceType.Flower, Amount = amount};
            // Converts the item's world centre to screen space through the isometric camera,
            // because the doober starts from a screen position.
            var screenPos =
                (Vector2) IslandIsometryController.SceneRoot.IsoCamera.WorldToScreenPoint(isoItemWorldPosition);

            // The doober flies toward the flower counter and is drawn at the island UI canvas
            // sorting order without blocking input.
            var dooberFlyConfig = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = screenPos,
                SortingOrder = IslandUIController.SceneRoot.Canvas.sortingOrder,
                ShowFlourish = true,
                BlockInput = false
            };

            var command = InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, dooberFlyConfig));
            return command.Execute().ContinueWith(() => isoItem.IsCelebrationInProgress = false);
        }
    }
}
