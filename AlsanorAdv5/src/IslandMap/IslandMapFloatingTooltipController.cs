/*
 * Shows one pooled, localised tooltip at a time, anchored to the map point under a given screen
 * position. SpawnFloatingTooltip converts that screen point to world space once, spawns the
 * template into the container and listens to the view's indexed animation events. Event index 1
 * despawns the tooltip. UpdatePosition re-projects the stored world point onto the canvas, so the
 * tooltip follows the map as the camera moves. Dispose removes any live instance.
 */
using System;
using PathologicalGames;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapFloatingTooltipController: IDisposable
    {
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public IslandMapContentController IslandMapContentController { private get; set; }
        
        /// <summary>
        /// Only this animation event index removes the tooltip; other indices are ignored.
        /// </summary>
        private const int AnimationCompleteEvent = 1;
        private readonly Island.FloatingTooltipView templateView;
        private readonly Transform tooltipsContainer;
        private readonly SpawnPool tooltipsPool;
        private readonly Canvas canvas;
        private FloatingTooltipView instance;
        private Vector3 worldPosOnContentMap;

        public IslandMapFloatingTooltipController(Island.FloatingTooltipView templateView, Transform tooltipsContainer, SpawnPool tooltipsPool, Canvas canvas)
        {
            this.templateView = templateView;
            this.tooltipsContainer = tooltipsContainer;
            this.tooltipsPool = tooltipsPool;
            this.canvas = canvas;
        }

        public void SpawnFloatingTooltip(string locaKey, Vector2 screenPos)
        {
            // While a tooltip is live, further spawn requests are dropped rather than queued or
            // allowed to replace it.
            if (instance != null)
            {
                return;
            }

            // Kept in world space rather than screen space so that later camera pans and zooms
            // carry the tooltip with the map.
            worldPosOnContentMap = IslandMapContentController.SceneRoot.MapCamera.ScreenToWorldPoint(screenPos);
            instance = tooltipsPool.Spawn(templateView, tooltipsContainer);
            instance.FloatingTooltipTextView.Text.text = LocalisationService.GetText(locaKey);
            instance.FloatingTooltipTextView.AnimationEventDispatcher.OnIndexedAction += HandleAnimationEvent;
            instance.FloatingTooltipTextView.gameObject.SetActive(true);
        }

        private void HandleAnimationEvent(int index)
        {
            if (index == AnimationCompleteEvent)
            {
                RemoveTooltipInstance();
            }
        }

        private void RemoveTooltipInstance()
        {
            if (instance != null)
            {
                tooltipsPool.Despawn(instance);
                instance.FloatingTooltipTextView.AnimationEventDispatcher.SafeDispose();
                // Clearing the reference lets the next spawn request through and makes repeated
                // removals do nothing.
                instance = null;
            }
        }

        public void UpdatePosition()
        {
            if (instance == null)
            {
                return;
            }

            instance.transform.position = canvas.WorldToCanvasWorldSpace(worldPosOnContentMap, IslandMapContentController.SceneRoot.MapCamera);
        }

        public void Dispose()
        {
            RemoveTooltipInstance();
        }
    }
}
