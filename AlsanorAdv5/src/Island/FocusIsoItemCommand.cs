using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Brings an iso item into the middle of the island's view: the camera zooms to the given
    /// normalised zoom (0 the nearest, 1 the farthest) and glides onto the item's centre. Without a
    /// zoom the camera keeps its zoom. Nothing happens without an item or while the island's
    /// isometric scene is not loaded.
    /// </summary>
    public class FocusIsoItemCommand : ICommand
    {
        /// <summary>
        /// Seconds of the glide when no speed is given.
        /// </summary>
        private const float DefaultCenterSpeed = 0.5f;

        private readonly IsoItemState isoItem;
        private readonly float? zoomNormalised;
        private readonly float zoomSpeed;
        private readonly float centerSpeed;

        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public IslandMovementController IslandMovementController { private get; set; }

        public FocusIsoItemCommand(IsoItemState isoItem, float zoomNormalised, float zoomSpeed, float centerSpeed)
        {
            this.isoItem = isoItem;
            this.zoomNormalised = zoomNormalised;
            this.zoomSpeed = zoomSpeed;
            this.centerSpeed = centerSpeed;
        }

        public FocusIsoItemCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
            centerSpeed = DefaultCenterSpeed;
        }

        public virtual void Execute()
        {
            var isometry = SceneLoader.GetLoadedController<IslandIsometryController>();
            if (isoItem == null || isometry == null)
            {
                return;
            }

            if (zoomNormalised.HasValue)
            {
                isometry.Zoom(zoomNormalised.Value, zoomSpeed);
            }
            IslandMovementController.CenterAt(isoItem, centerSpeed);
        }
    }
}
