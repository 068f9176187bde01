/*
 * Manages the tooltips drawn over the island map. Show creates one controller per region-unlock
 * and construction entry in the island state and parents them in sorted order under one container.
 * It then fades in the tooltips on unlocked islands as a single DOTween sequence. Hide fades all
 * tooltips out, waits, returns their views to the pool and deactivates the root. A LateUpdate hook
 * subscribed in Init repositions every tooltip and the floating tooltip each frame. The tooltip
 * list, the visible subset and the running animation are shared across these calls, so Init comes
 * before Show and Hide clears the list before the next Show.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapTooltipsController : SceneController<IslandMapTooltipsController, IslandMapTooltipsRoot>
    {
        private IslandMapFloatingTooltipController floatingTooltipController;
        /// <summary>
        /// A single sequence shared by the show and hide paths; each builder kills the previous one
        /// before creating its own.
        /// </summary>
        private Sequence tooltipAnimation;

        /// <summary>
        /// Holds every tooltip created by Show, of both the timer and region kinds. Hide clears it;
        /// Dispose disposes its entries but leaves them in the list.
        /// </summary>
        private readonly List<IslandMapTooltipController> tooltipControllers = new List<IslandMapTooltipController>();
        /// <summary>
        /// A lazily filtered view of tooltipControllers. The Where clause runs again on each
        /// enumeration, so it reflects the list contents and lock states at that moment, and it is
        /// empty once the list is cleared.
        /// </summary>
        private IEnumerable<IslandMapTooltipController> currentTooltips = new List<IslandMapTooltipController>();

        [Inject]
        public IslandStateService IslandStateService { private get; set; }

        [Inject]
        public IslandViewConfigService IslandViewConfigService { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        public override IEnumerator Init()
        {
            // DestroyTooltips sets the floating controller to null, so it is created again here on
            // the first Init after a Hide.
            if (floatingTooltipController == null)
            {
                floatingTooltipController = InjectionService.Inject(
                    new IslandMapFloatingTooltipController(
                        SceneRoot.IslandMapFloatingTooltipView,
                        SceneRoot.TooltipsContainer,
                        SceneRoot.TooltipsPool,
                        SceneRoot.Canvas
                    )
                );
            }
            AddUpdateListener();
            return base.Init();
        }

        public void Show()
        {
            SceneRoot.gameObject.SetActive(true);
            // CreateTooltips appends to tooltipControllers and relies on Hide having cleared the
            // list.
            CreateTooltips();
            ShowIslandTooltips();
        }

        public void SpawnFloatingTooltip(string locaKey, Vector2 screenPos)
        {
            // Needs Init to have run since the last Hide, because Hide sets this controller to
            // null.
            floatingTooltipController.SpawnFloatingTooltip(locaKey, screenPos);
        }

        public override void Dispose()
        {
            tooltipAnimation.SafeKill(true);
            RemoveUpdateListener();
            // Disposes the tooltip controllers but, unlike DestroyTooltips, does not return their
            // views to the pool.
            foreach (var tooltip in tooltipControllers)
            {
                tooltip.Dispose();
            }
            DisposeFloatingTooltips();
            base.Dispose();
        }

        private void ShowIslandTooltips()
        {
            HideCurrentTooltips();
            currentTooltips = tooltipControllers
                .Where(tooltip => IsUncovered(tooltip.Island));
            tooltipAnimation.SafeKill(true);
            tooltipAnimation = DOTween.Sequence();
            foreach (var tooltip in currentTooltips)
            {
                // Join puts each tooltip's show tween in parallel within the sequence, so they all
                // fade in together.
                tooltipAnimation.Join(tooltip.Show());
            }
            tooltipAnimation.Play();
        }

        private bool IsUncovered(IslandId island) 
        {
            return !IslandStateService.IsLocked(island);
        }

        /// <summary>
        /// Hides only the visible subset. When ShowIslandTooltips calls this, the hide sequence is
        /// killed and replaced straight away.
        /// </summary>
        public void HideCurrentTooltips() {
            if (currentTooltips == null) { return; }
            tooltipAnimation.SafeKill(false);
            tooltipAnimation = DOTween.Sequence();
            foreach (var tooltip in currentTooltips)
            {
                tooltipAnimation.Join(tooltip.Hide());
            }
            tooltipAnimation.Play();
        }

        /// <summary>
        /// Returns a routine that the caller must run. Destruction and deactivation happen only
        /// after FadeOutWaitTime, which gives the hide tweens time to play.
        /// </summary>
        public IEnumerator Hide()
        {
            tooltipAnimation.SafeKill(false);
            tooltipAnimation = DOTween.Sequence();
            // Every tooltip gets a hide tween, not just the currently visible ones.
            foreach (var tooltip in tooltipControllers)
            {
                tooltipAnimation.Join(tooltip.Hide());
            }
            tooltipAnimation.Play();
            return Yield(IslandMapTooltipController.FadeOutWaitTime)
                .ContinueWith(() => DestroyTooltips())
                .ContinueWith(() => SceneRoot.gameObject.SetActive(false));
        }

        private void CreateTooltips()
        {
            // Each state entry is keyed by island and can produce one region tooltip and up to two
            // construction tooltips.
            foreach (var tooltipStateEntry in IslandStateService.State.IslandMapTooltips)
            {
                var island = tooltipStateEntry.Key;
                var mapTooltipsState = tooltipStateEntry.Value;

                CreateRegionUnlockTooltip(island, mapTooltipsState.RegionUnlockedTooltip);
                CreateConstructionTooltips(
                    island,
                    mapTooltipsState.ConstructionTimerTooltipState,
                    mapTooltipsState.ConstructionFinishedTooltip
                );
            }
            // Sorting runs after all tooltips exist, so the hierarchy order covers both kinds.
            SortTooltips();
        }

        private void SortTooltips()
        {
            foreach (var tooltip in tooltipControllers)
            {
                tooltip.SetParentSortedInHierarchy(SceneRoot.TooltipsContainer);
            }
        }

        private void DestroyTooltips()
        {
            foreach (var tooltip in tooltipControllers)
            {
                // Each view goes back to the pool before its controller is disposed.
                tooltip.ReturnView(SceneRoot.TooltipsPool);
                tooltip.Dispose();
            }
            tooltipControllers.Clear();
            DisposeFloatingTooltips();
        }

        private void DisposeFloatingTooltips() {
            floatingTooltipController.SafeDispose();
            floatingTooltipController = null;
        }

        private void CreateConstructionTooltips(
            IslandId island,
            ConstructionTooltipState progressState,
            ConstructionTooltipState finishedState
        )
        {
            // The finished-state tooltip is always attempted and is skipped only if its state is
            // null. The progress tooltip is added only when the finished state reports finished
            // and the progress state does not, both checked against Scheduler. For example,
            // finished true with progress false gives two tooltips; any other combination gives
            // one.
            CreateConstructionTooltip(island, finishedState);
            if (
                finishedState.IsConstructionFinished(Scheduler) &&
                !progressState.IsConstructionFinished(Scheduler)
            )
            {
                CreateConstructionTooltip(island, progressState);
            }
        }

        private void CreateConstructionTooltip(
            IslandId island,
            ConstructionTooltipState state
        )
        {
            if(state == null) { return; }
            var offset = (Vector3)IslandViewConfigService.GetIslandMapOffset(island);
            var tooltipModel = SceneRoot.TooltipsPool.Spawn(
                SceneRoot.IslandMapTimerTooltipPrefab,
                SceneRoot.TooltipsContainer
            );
            var tooltip = InjectionService.Inject(
                new TimerTooltipController(
                    tooltipModel,
                    state,
                    new IslandMapOffset(island, offset)
                )
            );
            // Positioned before it is tracked, so it is placed correctly from its first frame.
            // UpdateState then syncs it with its timer state.
            tooltip.UpdatePosition();
            tooltipControllers.Add(tooltip);
            tooltip.UpdateState();
        }

        private void CreateRegionUnlockTooltip(
            IslandId island,
            RegionUnlockTooltipState state)
        {
            // A region tooltip appears only once total stars reach the requirement. RequiredStars
            // 12 with 10 stars gives none; 10 with 10 gives one.
            if (state == null || state.RequiredStars > SceneStateService.TotalStars) {
                return;
            }
            var offset = (Vector3)IslandViewConfigService.GetIslandMapOffset(island);
            var tooltipModel = SceneRoot.TooltipsPool.Spawn(
                SceneRoot.IslandMapRegionTooltipView,
                SceneRoot.TooltipsContainer
            );
            var tooltip = InjectionService.Inject(
                new RegionTooltipController(
                    tooltipModel,
                    state,
                    new IslandMapOffset(island, offset)
                )
            );
            tooltip.UpdatePosition();
            tooltipControllers.Add(tooltip);
        }

        private void AddUpdateListener()
        {
            SceneRoot.LateUpdateAction += OnLateUpdate;
        }

        private void RemoveUpdateListener()
        {
            SceneRoot.LateUpdateAction -= OnLateUpdate;
        }

        private void OnLateUpdate()
        {
            // Runs in LateUpdate, so positions follow anything that moved during the frame's
            // Update.
            foreach(var tooltip in tooltipControllers)
            {
                tooltip.UpdatePosition();
            }
            // Null after Hide has destroyed the tooltips.
            if (floatingTooltipController != null) {
                floatingTooltipController.UpdatePosition();
            }
        }
    }
}
