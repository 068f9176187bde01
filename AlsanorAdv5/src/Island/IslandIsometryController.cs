using System.Collections;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Controls the isometric island: sets up its camera (zoom and pan bounds), turns the current
    /// iso items into views on the grid, and decides which touch handling the island takes (the
    /// island's own selection, or the storage's while the storage is open).
    /// </summary>
    public class IslandIsometryController : SceneController<IslandIsometryController, IslandIsometryRoot>
    {
        /// <summary>
        /// Which controller answers touches on the island.
        /// </summary>
        public enum TouchInteraction
        {
            Default,
            Storage
        }

        [Inject] public IslandZoomController IslandZoomController { private get; set; }
        [Inject] public IslandMovementController IslandMovementController { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public IsoItemViewFactory IsoItemViewFactory { private get; set; }
        [Inject] public ClientConfigService ClientConfigService { private get; set; }

        public TouchInteraction CurrentTouchInteraction { get; private set; }

        public override IEnumerator Init()
        {
            var bounds = GetInteractionBounds();
            IslandZoomController.Init(bounds, SceneRoot.IsoCamera, ClientConfigService.AssetResolution);
            IslandMovementController.Init(bounds, SceneRoot.InteractionBoundary.edgeRadius, SceneRoot.IsoCamera);
            return base.Init();
        }

        /// <summary>
        /// A view for every current iso item that has none yet, and the construction sites of the
        /// items whose upgrade runs. The static items' views come with the island's scenery
        /// (switching islands loads it after this).
        /// </summary>
        public IEnumerator CreateIsoItemViews()
        {
            foreach (var isoItem in IsoItemStateService.CurrentIsoItems.ToList())
            {
                if (isoItem.Config != null && !isoItem.Config.Category.IsStaticItem() && IsoItemViewControllerService.GetViewController(isoItem) == null)
                {
                    IsoItemViewFactory.Create(isoItem);
                }
            }
            var construction = SceneLoader.GetLoadedController<IslandConstructionController>();
            if (construction != null)
            {
                construction.CreateConstructions();
            }
            return Alsanor.Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// The storage's receiver takes the touches on the island only while the storage is open, the
        /// island's own the rest of the time.
        /// </summary>
        public void ToggleTouchInteraction(TouchInteraction interaction)
        {
            CurrentTouchInteraction = interaction;
            if (SceneRoot.TouchInteractionReceiver != null)
            {
                SceneRoot.TouchInteractionReceiver.gameObject.SetActive(interaction == TouchInteraction.Default);
            }
            if (SceneRoot.StorageTouchInteractionReceiver != null)
            {
                SceneRoot.StorageTouchInteractionReceiver.gameObject.SetActive(interaction == TouchInteraction.Storage);
            }
        }

        public void Zoom(float zoomNormalised, float speed = 0f)
        {
            IslandZoomController.Zoom(zoomNormalised, speed);
        }

        public IEnumerator ZoomAsync(float zoomNormalised, float speed)
        {
            yield return IslandZoomController.ZoomAsync(zoomNormalised, speed);
        }

        public void LookAt(Vector3 position)
        {
            IslandZoomController.LookAt(position);
        }

        public override void Dispose()
        {
            IslandZoomController.Dispose();
            base.Dispose();
        }

        private Bounds GetInteractionBounds()
        {
            var boundary = SceneRoot.InteractionBoundary;
            return new Bounds(boundary.offset, boundary.size);
        }
    }
}
