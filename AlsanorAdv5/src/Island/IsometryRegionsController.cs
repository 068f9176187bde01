/*
 * Coordinates the island's region layer: it owns a CloudsController, shows RegionDependency
 * objects only where their origin holds a region, and plays the unlock effect. Init wires up the
 * clouds, sets each dependency's visibility, then runs UpdateAdjacentRegionsCommand to tint the
 * regions. ResolveRegionUnlock hides the dependencies at the unlocked item's origin and marks the
 * cloud mask for redraw while the animation runs. Each UpdateClouds call forwards to the clouds
 * controller, requesting a redraw first whenever the selected item is a region.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;
using Alsanor.Coroutines;
using Object = UnityEngine.Object;

namespace Alsanor.Adv5.Island
{
    public class IsometryRegionsController : IDisposable
    {
        private IsometryRegionsView view;
        
        private CloudsController cloudsController;

        [Inject]
        public GridMap GridMap { private get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }
        
        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        public void Init(IsometryRegionsView regionsView, Camera isometricCamera) {
            view = regionsView;
            // Clearing the cache forces FindRegionDependencies to rescan the sub-islands of this
            // view.
            regionDependencies = null;
            cloudsController = new CloudsController();
            cloudsController.Init(regionsView, isometricCamera);

            InitalizeAtmoClouds();
            
            InjectionService.Inject(new UpdateAdjacentRegionsCommand()).Execute();
        }

        public void Dispose() {
            regionDependencies = null;
            cloudsController.SafeDispose();
        }

        /// <summary>
        /// Executes the suppression sequence.
        /// Removes the unlockable elements of the region and shows the islands.
        /// </summary>
        public Future<object> ResolveRegionUnlock(IsoItemState isoItemState) {
            var notification = PlayRegionUnlockAnimation(isoItemState);

            FindRegionDependencies();
            // Dependencies are matched against the unlocked item's origin through their inspector
            // RegionX and RegionY, not through the Origin property.
            regionDependencies.FindAll(region => region.RegionX == isoItemState.Origin.X && region.RegionY == isoItemState.Origin.Y)
                .ForEach(region => region.gameObject.SetActive(false));

            SetDirty();

            return notification;
        }
        
        public void SetDirty()
        {
            if(cloudsController != null) cloudsController.SetDirty();
        }

        public void UpdateClouds() {
            if (cloudsController != null) {
                var selectedIsoItem = IsoItemInteractionService.GetSelected();
                if (selectedIsoItem != null && selectedIsoItem.Config.Category == IsoItemCategory.Region)
                {
                    cloudsController.SetDirty();
                }
                
                cloudsController.Update();
            }
        }
        
        private Future<object> PlayRegionUnlockAnimation(IsoItemState isoItem) {
            var viewController = (IsoItemRegionViewController)IsoItemViewControllerService.GetViewController(isoItem);

            if (viewController != null && isoItem.Id == "300") {
                viewController.SetUnlocked();

                var localPosition = viewController.View.transform.localPosition;
                // The particles copy the region's local position, with z forced to -100, under the
                // same parent.
                localPosition.z = -100f;
                var dissolveParticles = Object.Instantiate(view.RegionUnlockParticleSystem);
                            
                dissolveParticles.gameObject.transform.SetParent(viewController.View.transform.parent);
                dissolveParticles.gameObject.transform.localPosition = localPosition;
                dissolveParticles.gameObject.SetActive(true); 
                
                // The returned future completes when the particles finish; the continuation then
                // destroys their owner.
                return dissolveParticles.WaitForCompletion().ContinueWith(() =>
                {
                    // destroy gameobject if it is not destroyed already
                    dissolveParticles.DestroyOwner();
                }).StartAndCatch();
            }
            // Other items, or a missing controller, get a future over an empty coroutine, so
            // callers can always wait on the result.
            return Coroutines.Coroutines.Start(Coroutines.Coroutines.Empty());
        }

        // Atmo clouds

        private List<RegionDependency> regionDependencies;

        private void FindRegionDependencies() {
            // GetComponentsInChildren without arguments skips inactive objects, so the scan must
            // happen while the dependencies are still active; the cache keeps the hidden ones
            // reachable later.
            if (regionDependencies == null) {
                regionDependencies = new List<RegionDependency>();

                foreach (var island in view.SubIslandViews) {
                    regionDependencies.AddRange(island.GetComponentsInChildren<RegionDependency>());
                }
            }
        }

        private void InitalizeAtmoClouds() {
            FindRegionDependencies();

            foreach (var regionDependency in regionDependencies) {
                // A dependency is shown only if GridMap has a region-category item at its origin;
                // dependencies with a zero origin keep their current state.
                if (regionDependency != null && regionDependency.gameObject != null &&
                    regionDependency.Origin != IntVector.Zero) {
                    var item = GridMap.IsoItemAt(regionDependency.Origin);
                    regionDependency.gameObject.SetActive(item != null && item.Config.Category == IsoItemCategory.Region);
                }
            }
        }
    }
}
