/*
 * Highlights a shrub the first time it enters the central screen area while the isometric camera
 * is zoomed in, and records that in saved game state. Init subscribes to the view's per-render
 * callback and fixes a central attention rectangle from the screen size at that moment. Until the
 * item's seen flag is set, each render then tests overlap and zoom. The injected properties must
 * be filled before the first render.
 */
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Island.Environment;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island.Environment
{
    public class ShrubHighlightController
    {
        [Inject]
        public IslandIsometryController IsometryController { get; set; }
        [Inject]
        public IGameStateService GameStateService { get; set; }
        private ShrubHighlightBehaviour view;
        private IsoItemState isoItem;
        private Renderer isoItemRenderer;
        private Rect isoItemScreenRect;
        private Rect attentionScreenRect;
        private readonly float safeZoneScreen = Mathf.Clamp01(0.5f);
        private const float camerTriggerSize = 700f;
        
        public void Init(IsoItemState isoItem, ShrubHighlightBehaviour view)
        {
            this.view = view;
            this.isoItem = isoItem;
            this.view.OnRenderAction += OnRender;
            isoItemRenderer = view.gameObject.GetComponent<Renderer>();
            var screenAttentionWidth = Screen.width * this.safeZoneScreen;
            var screenAttentionHeight = Screen.height * this.safeZoneScreen;
            // The area is centered at half size: on a 1920x1080 screen it is 960x540, starting at
            // (480, 270).
            var attentionMin = new Vector2(((Screen.width - screenAttentionWidth) / 2f), ((Screen.height - screenAttentionHeight )/ 2f));
            attentionScreenRect = new Rect (attentionMin, new Vector2(screenAttentionWidth, screenAttentionHeight));
        }

        private void OnRender()
        {
            if (!isoItem.wasSchrubSeen) {
                isoItemScreenRect = isoItemRenderer.bounds.ToScreenRect(ref isoItemScreenRect, IsometryController.SceneRoot.IsoCamera);
                // A smaller orthographic size means a closer zoom, so the highlight fires only
                // below 700.
                if (attentionScreenRect.Overlaps(isoItemScreenRect) && IsometryController.SceneRoot.IsoCamera.orthographicSize < camerTriggerSize) {
                    this.view.Highlight ();
                    this.SafeShrubSeen();
                }
            }
        }

        private void SafeShrubSeen(){
            // The seen flag is set inside the save callback, so once it applies, later renders
            // skip the whole check.
            GameStateService.Save (() => { isoItem.wasSchrubSeen = true; });
        }

    }
}
