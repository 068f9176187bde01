/*
 * Closes the island map by zooming its camera onto one island position, handing over to the island
 * camera partway in, then restoring the island HUD and tooltips. Execute raises a closing flag on
 * the interaction service, hides the map UI at once, and runs the rest as a chain: hide map
 * tooltips, zoom in, show island UI, hide map content, clear the flag. The zoom shares a single
 * one-second budget measured from zoomInStartTime, so later tweens get only the time left.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    public class CloseIslandMapCommand : ICommand
    {
        /// <summary>
        /// Total seconds for the whole zoom, shared by the map and island camera tweens.
        /// </summary>
        private const float ZoomInTime = 1f;
        private const float TargetIslandZoomInLevel = 1000.0f;
        /// <summary>
        /// Unnormalized zoom value at which the map camera hands over to the island camera; the
        /// zoom values fall toward TargetIslandZoomInLevel as the camera moves in.
        /// </summary>
        private const float BlendInZoomInLevel = 2000.0f;

        private readonly IslandPosition islandPosition;

        private float islandCameraDepth;

        /// <summary>
        /// Set when the zoom step starts, which is after the tooltips finish hiding, not when
        /// Execute is called.
        /// </summary>
        private DateTime zoomInStartTime;

        public CloseIslandMapCommand(IslandPosition islandPosition)
        {
            this.islandPosition = islandPosition;
        }

        [Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public Core.InjectionService InjectionService { private get; set; }
        [Inject] public IslandMapContentController IslandMapContentController { private get; set; }
        [Inject] public IslandMapUIController IslandMapUIController { private get; set; }

        [Inject] public IslandZoomController IslandZoomController { private get; set; }
        [Inject] public IslandMovementController IslandMovementController { private get; set; }

        [Inject] public IslandMapTooltipsController IslandMapTooltipsController { private get; set; }
        [Inject] public IslandMapZoomController IslandMapZoomController { private get; set; }
        [Inject] public IslandMapMovementController IslandMapMovementController { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        [Inject] public IslandViewConfigService IslandViewConfigService { private get; set; }
        [Inject] public IslandMapInteractionService IslandMapInteractionService { private get; set; }

        public void Execute()
        {
            // Stays true until the last step of the chain finishes.
            IslandMapInteractionService.IsClosingMap = true;
            // Runs on its own, alongside the tooltip chain rather than inside it.
            IslandMapUIController.Hide().StartAndCatch();
            IslandMapTooltipsController.Hide()
                .ContinueWith(() => ZoomIslandIn())
                .ContinueWith(() => {ShowIslandUI();})
                .ContinueWith(() => {IslandMapContentController.Hide();})
                .ContinueWith(() => IslandMapInteractionService.IsClosingMap = false)
                .StartAndCatch();
        }

        private void ShowIslandUI()
        {
            HudController.Display(HudGroupType.Island);
            IslandTooltipsController.Display();
            InjectionService.Inject(new ShowIslandUICommand(typeof(IslandMapController))).Execute();
        }

        private IEnumerator ZoomIslandIn()
        {
            zoomInStartTime = Scheduler.UtcNow;
            return BlendIslandIn();
        }

        private IEnumerator BlendIslandIn()
        {
            // Makes the island visible first, so it is already there when the island camera takes
            // over.
            InjectionService.Inject(new SetIslandVisibleCommand(true)).Execute();
            var mapOffset = (Vector3) IslandViewConfigService.GetIslandMapOffset(islandPosition.Island);
            // Map camera target is the island position shifted by that island's map offset.
            TweenMapCameraTo(islandPosition.Position + mapOffset);
            // Waits one frame per pass until the map zoom has passed the handover level.
            while (IslandMapZoomController.GetZoomValue() > BlendInZoomInLevel)
                yield return null;
            // Map content fades out over whatever is left of the one-second budget.
            IslandMapContentController.StartHiding(GetRemainingZoomInTime());
            // The map target was position plus offset, so subtracting the offset places the island
            // camera at the same relative spot before it continues the tween.
            SnapIslandCameraToMapCamera(mapOffset);
            TweenIslandCameraTo(islandPosition.Position);
            // Waits out the rest of the budget, so the next chained step starts once the tweens
            // should be done.
            yield return new WaitForSeconds(GetRemainingZoomInTime());
        }

        private void TweenIslandCameraTo(Vector3 position)
        {
            IslandMovementController.CenterAt(position, GetRemainingZoomInTime());
            IslandZoomController.ZoomUnnormalizedAsync(TargetIslandZoomInLevel, GetRemainingZoomInTime());
        }

        private void TweenMapCameraTo(Vector3 position)
        {
            IslandMapMovementController.CenterAt(position, GetRemainingZoomInTime());
            IslandMapZoomController.ZoomUnnormalizedAsync(TargetIslandZoomInLevel, GetRemainingZoomInTime());
        }

        /// <summary>
        /// Remaining share of ZoomInTime, for example 0.4 s elapsed gives 0.6, and 1.3 s elapsed
        /// clamps to 0.
        /// </summary>
        private float GetRemainingZoomInTime()
        {
            var elapsedZoomInTime = (float) (Scheduler.UtcNow - zoomInStartTime).TotalSeconds;

            return Mathf.Clamp(ZoomInTime - elapsedZoomInTime, 0, ZoomInTime);
        }

        private void SnapIslandCameraToMapCamera(Vector3 cameraOffset)
        {
            IslandMovementController.SetCameraPosition(IslandMapMovementController.GetCameraPosition() - cameraOffset);
            IslandZoomController.SetZoomValue(IslandMapZoomController.GetZoomValue());
        }
    }
}
