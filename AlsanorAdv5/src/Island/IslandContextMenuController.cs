using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The context menu at the bottom of the island: Display shows the panel that fits the
    /// selected item and its interaction mode (placing, moving, an obstacle to clear, a building
    /// under construction, ...) and hands the item to the panel's controller, which joins its
    /// buttons; HideAll hides every panel. The panel can be narrowed while the storage is open and
    /// raised above the tutorial's spotlight.
    /// </summary>
    public class IslandContextMenuController : SceneController<IslandContextMenuController, IslandContextMenuRoot>
    {
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        private readonly Dictionary<GameObject, IContextMenuStateController> stateControllers = new Dictionary<GameObject, IContextMenuStateController>();
        private IContextMenuStateController placementController;
        private IContextMenuStateController shrubsPlacementController;
        private IContextMenuStateController storagePlacementController;
        private IContextMenuStateController current;
        private IsoItemState currentIsoItem;
        private int? sortingOrderBeforeFunnel;

        /// <summary>
        /// The panel shown last, null when all are hidden.
        /// </summary>
        public GameObject DisplayedView { get; private set; }

        public override IEnumerator ChildrenInitialized()
        {
            Register(SceneRoot.DecorationsView, view => new ContextMenuDecorationsViewController(view));
            Register(SceneRoot.BuildingsView, view => new ContextMenuBuildingsViewController(view));
            Register(SceneRoot.MovementView, view => new ContextMenuMovementViewController(view));
            Register(SceneRoot.ClearView, view => new ContextMenuClearObstaclesViewController(view));
            Register(SceneRoot.TimerView, view => new ContextMenuTimerViewController(view));
            Register(SceneRoot.ConstructionView, view => new ContextMenuConstructionViewController(view));
            Register(SceneRoot.RegionView, view => new ContextMenuRegionViewController(view));
            Register(SceneRoot.LandmarksView, view => new ContextMenuLandmarksViewController(view));
            Register(SceneRoot.AviaryView, view => new ContextMenuAviaryController(view));
            Register(SceneRoot.ClearShrubsView, view => new ContextMenuClearShrubsViewController(view));
            if (SceneRoot.PlacementView != null)
            {
                placementController = InjectionService.Inject(new ContextMenuPlacementViewController(SceneRoot.PlacementView));
                shrubsPlacementController = InjectionService.Inject(new ContextMenuShrubsPlacementViewController(SceneRoot.PlacementView));
                storagePlacementController = InjectionService.Inject(new ContextMenuStoragePlacementViewController(SceneRoot.PlacementView));
            }
            HideAll();
            return base.ChildrenInitialized();
        }

        /// <summary>
        /// Shows the panel of the selected item in its mode; nothing is shown without a selection.
        /// The panel shown already for the same item and mode is only brought up to date.
        /// </summary>
        public void Display()
        {
            var isoItem = IsoItemInteractionService.GetSelected();
            var view = isoItem != null ? GetView(isoItem, IsoItemInteractionService.GetMode()) : null;
            var controller = view != null ? GetController(view, isoItem, IsoItemInteractionService.GetMode()) : null;
            if (view != null && view == DisplayedView && controller == current && isoItem == currentIsoItem && view.activeSelf)
            {
                Refresh();
                return;
            }
            HideAll();
            if (view == null)
            {
                return;
            }
            DisplayedView = view;
            view.SetActive(true);
            current = controller;
            currentIsoItem = isoItem;
            if (current != null)
            {
                current.Display(isoItem);
            }
        }

        /// <summary>
        /// Brings the panel shown up to date with its item (where a moved item fits, the time left).
        /// </summary>
        public void Refresh()
        {
            if (current != null)
            {
                current.Update();
            }
        }

        public void HideAll()
        {
            if (current != null)
            {
                current.Hide();
                current = null;
            }
            // A panel's buttons answer only while it is shown.
            if (DisplayedView != null)
            {
                DisplayedView.transform.RemoveAllButtonListeners();
            }
            currentIsoItem = null;
            foreach (var view in Views())
            {
                if (view != null)
                {
                    view.SetActive(false);
                }
            }
            DisplayedView = null;
        }

        /// <summary>
        /// Leaves leftInset free at the panel's left (the open storage's width).
        /// </summary>
        public void UpdateSize(float leftInset)
        {
            SceneRoot.Panel.anchoredPosition = new Vector2(leftInset, SceneRoot.Panel.anchoredPosition.y);
        }

        public void ResetSize()
        {
            UpdateSize(0f);
        }

        /// <summary>
        /// Draws the menu at sortingOrder (above the tutorial's spotlight) until reverted.
        /// </summary>
        public void CustomiseForFunnel(int sortingOrder)
        {
            var canvas = SceneRoot.Canvas;
            if (canvas == null)
            {
                return;
            }
            if (sortingOrderBeforeFunnel == null)
            {
                sortingOrderBeforeFunnel = canvas.sortingOrder;
            }
            canvas.sortingOrder = sortingOrder;
        }

        public void RevertFunnelCustomisation()
        {
            var canvas = SceneRoot.Canvas;
            if (canvas != null && sortingOrderBeforeFunnel != null)
            {
                canvas.sortingOrder = sortingOrderBeforeFunnel.Value;
            }
            sortingOrderBeforeFunnel = null;
        }

        /// <summary>
        /// Ends when the panel has come in; without a running animation at once.
        /// </summary>
        public IEnumerator AwaitAnimation()
        {
            return Alsanor.Coroutines.Coroutines.Empty();
        }

        public override void Dispose()
        {
            HideAll();
            foreach (var controller in stateControllers.Values)
            {
                controller.SafeDispose();
            }
            stateControllers.Clear();
            placementController.SafeDispose();
            shrubsPlacementController.SafeDispose();
            storagePlacementController.SafeDispose();
            base.Dispose();
        }

        private void Register<TView>(TView view, System.Func<TView, IContextMenuStateController> create) where TView : Component
        {
            if (view != null)
            {
                stateControllers[view.gameObject] = InjectionService.Inject(create(view));
            }
        }

        /// <summary>
        /// The placement panel's controller goes by the mode and the item: an item from storage, a
        /// shrub (placed by its own command) or an item bought in the shop.
        /// </summary>
        private IContextMenuStateController GetController(GameObject view, IsoItemState isoItem, IsoItemInteractionMode mode)
        {
            if (SceneRoot.PlacementView != null && view == SceneRoot.PlacementView.gameObject)
            {
                if (mode == IsoItemInteractionMode.StoragePlacementMode)
                {
                    return storagePlacementController;
                }
                return isoItem.Config.Category == IsoItemCategory.Shrub ? shrubsPlacementController : placementController;
            }
            IContextMenuStateController controller;
            return stateControllers.TryGetValue(view, out controller) ? controller : null;
        }

        private GameObject GetView(IsoItemState isoItem, IsoItemInteractionMode mode)
        {
            switch (mode)
            {
                case IsoItemInteractionMode.PlacementMode:
                case IsoItemInteractionMode.StoragePlacementMode:
                    return ViewObject(SceneRoot.PlacementView);
                case IsoItemInteractionMode.MovementMode:
                    return ViewObject(SceneRoot.MovementView);
            }

            if (isoItem.IsUpgradeInProgress)
            {
                return isoItem.Level == 0 ? ViewObject(SceneRoot.ConstructionView) : ViewObject(SceneRoot.TimerView);
            }

            switch (isoItem.Config.Category)
            {
                case IsoItemCategory.Building:
                    return ViewObject(SceneRoot.BuildingsView);
                case IsoItemCategory.Decoration:
                    return ViewObject(SceneRoot.DecorationsView);
                case IsoItemCategory.Obstacle:
                    return ViewObject(SceneRoot.ClearView);
                case IsoItemCategory.Shrub:
                    return ViewObject(SceneRoot.ClearShrubsView);
                case IsoItemCategory.Region:
                    return ViewObject(SceneRoot.RegionView);
                case IsoItemCategory.Landmark:
                    return isoItem.IsAviary() ? ViewObject(SceneRoot.AviaryView) : ViewObject(SceneRoot.LandmarksView);
                default:
                    return null;
            }
        }

        private IEnumerable<GameObject> Views()
        {
            yield return ViewObject(SceneRoot.DecorationsView);
            yield return ViewObject(SceneRoot.BuildingsView);
            yield return ViewObject(SceneRoot.PlacementView);
            yield return ViewObject(SceneRoot.MovementView);
            yield return ViewObject(SceneRoot.ClearView);
            yield return ViewObject(SceneRoot.ClearShrubsView);
            yield return ViewObject(SceneRoot.TimerView);
            yield return ViewObject(SceneRoot.ConstructionView);
            yield return ViewObject(SceneRoot.RegionView);
            yield return ViewObject(SceneRoot.LandmarksView);
            yield return ViewObject(SceneRoot.AviaryView);
        }

        private static GameObject ViewObject(Component view)
        {
            return view != null ? view.gameObject : null;
        }
    }
}
