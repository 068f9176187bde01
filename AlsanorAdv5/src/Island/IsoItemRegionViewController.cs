/*
 * Drives a region item's view: it hides the unlocked mask at setup, animates the locked mask and
 * selection grid on select, and swaps the masks on unlock. UpdateAdjacentRegions uses GridMap and
 * the view controller service to gather every region linked through adjacent subregions, and gives
 * them all one shared tint. Selecting or deselecting the item with config id "300" also selects or
 * deselects those gathered subregions, so that list stays empty until UpdateAdjacentRegions has
 * run.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Color = UnityEngine.Color;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Iso item view controller for the region iso items
    /// </summary>
    public class IsoItemRegionViewController : IsoItemViewController
    {
        protected const float SelectItemDuration = 0.7f;
        
        private IsoItemRegionView regionView;

        private readonly List<IsoItemRegionViewController> subRegions = new List<IsoItemRegionViewController>();
        
        /// <summary>
        /// Tint that UpdateAdjacentRegions gives a region and all its gathered subregions.
        /// </summary>
        private static readonly Color AdjacentRegionsTint = new Color(0.9f, 0.9f, 0.9f, 1f);
        private static readonly Color SelectRegionsTint = Color.white;

        private Sequence selectionHighlightSequence;

        /// <summary>
        /// During the looping highlight, the grid tint alpha swings between this 0.05 and the 0.15
        /// of the next constant.
        /// </summary>
        private static readonly Color SelectedRegionsGridTint = new Color(1f, 1f, 1f, 0.05f);
        private static readonly Color SelectedRegionsGridTintAnimated = new Color(1f, 1f, 1f, 0.15f);
        
        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        public override void Init(IsoItemView view, IsoItemState isoItem) {
            // Setup, Deselect, SetUnlocked and GetViewCenterPosition read regionView directly, so
            // the view passed here must be an IsoItemRegionView.
            regionView = view as IsoItemRegionView;
            base.Init(view, isoItem);
        }

        protected override void Setup() {
            // Required for showing flowers, balloons, etc. before the region gets unlocked
            regionView.RegionMaskUnlocked.gameObject.SetActive(false);

            SetPosition(Grid.GridToWorldPosition(IsoItem.Origin));
            
            EDITOR_UpdateName();
        }

        public override void Select(bool animate = true) {
            var regionIsoView = View as IsoItemRegionView;
            
            if (regionIsoView != null) {
                if (IsoItem.Config.Id == "300") {
                    
                    // The grid alpha is reset and any running sequence is killed before a new one
                    // starts, so two loops never fight over the material; being the shared
                    // material, the change reaches every renderer that uses it.
                    regionIsoView.SelectionGrid.TileRenderers[0].sharedMaterial.SetColor("_TintColor",SelectedRegionsGridTint);
                    selectionHighlightSequence.SafeKill();
                    // Grid alpha and locked mask colour tween together over 0.7 seconds and yoyo
                    // endlessly until Deselect kills the sequence.
                    selectionHighlightSequence = DOTween.Sequence()
                        .Append(regionIsoView.SelectionGrid.TileRenderers[0].sharedMaterial.DOColor(SelectedRegionsGridTintAnimated, "_TintColor", SelectItemDuration)
                            .SetEase(Ease.InOutCubic))
                        .Join(regionIsoView.RegionMaskLocked.DOColor(SelectRegionsTint, SelectItemDuration)
                            .SetEase(Ease.InOutCubic))
                        .SetLoops(-1, LoopType.Yoyo);
                    
                    SelectSup();
                }
                
                regionIsoView.SelectionGrid.gameObject.SetActive(true);
            }
        }

        public void SetUnlocked() {
            regionView.RegionMaskLocked.gameObject.SetActive(false);
            regionView.RegionMaskUnlocked.gameObject.SetActive(true);
        }

        private void SelectSup() {
            subRegions.ForEach(sub => sub.Select());
        }

        private void DeselectSup() {
            subRegions.ForEach(sub => sub.Deselect());
        }

        public override void Deselect(bool animate = true) {
            // Restores the base grid alpha and the stored tint, so a region stopped mid-tween
            // returns to its resting colours.
            selectionHighlightSequence.SafeKill();

            regionView.SelectionGrid.TileRenderers[0].sharedMaterial.SetColor("_TintColor",SelectedRegionsGridTint);
            regionView.RegionMaskLocked.color = regionView.TintColor;

            regionView.SelectionGrid.gameObject.SetActive(false);

            if (IsoItem.Config.Id == "300") {
                DeselectSup();
            }
        }

        public void UpdateAdjacentRegions() {
            if (IsoItem.Config.Category == IsoItemCategory.Region) {

                var regionIsoView = View as IsoItemRegionView;
                // Regions that GridMap reports as surrounded keep their current tint and subregion
                // list.
                if (regionIsoView != null && !GridMap.IsRegionSurrounded(IsoItem)) {
                    // The list is rebuilt on each call, so subregions that are no longer adjacent
                    // drop out.
                    subRegions.Clear();
                    FindSubRegions(IsoItem);
                    regionIsoView.TintColor = AdjacentRegionsTint;
                    regionIsoView.RegionMaskLocked.color = regionIsoView.TintColor;

                    foreach (var region in subRegions)
                    {
                        region.regionView.TintColor = regionIsoView.TintColor;
                        region.regionView.RegionMaskLocked.color = regionIsoView.TintColor;
                    }
                }
            }
        }

        private void FindSubRegions(IsoItemState state) {
            var regions = GridMap.FindAdjacentSubregions(state);

            // Depth-first walk along adjacent subregions; the Contains check stops revisits, so
            // cycles end: if A and B list each other, B is added, then A, then the walk stops.
            foreach (var region in regions) {
                var viewController = (IsoItemRegionViewController)IsoItemViewControllerService.GetViewController(region);
                if (viewController != null) {
                    if (!subRegions.Contains(viewController)) {
                        subRegions.Add(viewController);
                        FindSubRegions(region);
                    }
                }
            }
        }

        /// <summary>
        /// Regions show no unselectable feedback.
        /// </summary>
        public override void ShowUnselectable() {
        }

        public override void SetSortingZPosition(int sortingOrder) {
            // Only the construction particles are re-sorted, offset from the given order by
            // IsoItemSortingOrder.ConstructionParticles.
            if (View.TopItemParticles != null) {
                View.TopItemParticles.GetComponent<Renderer>().sortingOrder = sortingOrder + IsoItemSortingOrder.ConstructionParticles;
            }
        }

        public override Vector3 GetViewCenterPosition() {
            // The locked mask position, not the view root, serves as the region's centre.
            return regionView.RegionMaskLocked.transform.position;
        }
    }
}
