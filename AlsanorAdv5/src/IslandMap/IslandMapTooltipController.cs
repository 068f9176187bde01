/*
 * Controls one pooled tooltip pinned above an island on the map. The view starts invisible. Show
 * scales and fades it in and wires the action button, while Hide unwires the button and animates
 * the tooltip out; each first replaces any running sequence. UpdatePosition projects the island
 * position plus its offset through the map camera onto the tooltip canvas. A click builds an
 * IslandPosition and executes an injected IslandMapTooltipClickedCommand. ReturnView hands the
 * view back to a pool.
 */
using System;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapTooltipController : IDisposable
    {
        [Inject]
        public IslandMapContentController IslandMapContentController { private get; set; }

        [Inject]
        public IslandMapTooltipsController IslandMapTooltipsController { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// A shared WaitForSeconds of the fade-out length, 0.2 s. A const can be used here even
        /// though it is declared further down.
        /// </summary>
        public static readonly WaitForSeconds FadeOutWaitTime = new WaitForSeconds(FadOutAnimationDuration);
        private const float FadInAnimationDuration = 0.3f;
        private const float FadOutAnimationDuration = 0.2f;
        private readonly IslandMapOffset islandMapOffset;
        private Sequence animationSequence;
        
        public IslandId Island => islandMapOffset.Island;
        protected readonly IslandMapTooltipView view;
        protected readonly IslandMapTooltipState state;

        public IslandMapTooltipController(IslandMapTooltipView view, IslandMapTooltipState state, IslandMapOffset islandMapOffset)
        {
            this.view = view;
            this.state = state;
            this.islandMapOffset = islandMapOffset;
            // Starts fully transparent so nothing shows before Show runs.
            view.CanvasGroup.alpha = 0;
        }

        public void UpdatePosition()
        {
            var content = IslandMapContentController.SceneRoot;
            var tooltipHolder = IslandMapTooltipsController.SceneRoot;
            var islandPosition = (Vector3)state.IslandPosition + islandMapOffset.Offset;
            var viewPosition = tooltipHolder.Canvas.WorldToCanvasWorldSpace(islandPosition, content.MapCamera);
            
            view.transform.position = viewPosition;
        }

        public void Dispose()
        {
            RemoveListeners();
            animationSequence.SafeKill(true);
        }

        public Sequence Show()
        {
            AddListeners();
            
            // Kills the previous sequence without completing it, so a Hide interrupted by Show
            // stops where it is and the reset below takes over.
            animationSequence.SafeKill(false);
            view.transform.localScale = new Vector3(0,0,1);
            view.CanvasGroup.alpha = 0;
            animationSequence = DOTween.Sequence();
            // Join starts the fade at the same moment as the scale, so both last 0.3 s together.
            animationSequence.Append(view.transform.DOScale(1, FadInAnimationDuration).SetEase(Ease.OutBack));
            animationSequence.Join(view.CanvasGroup.DOFade(1, FadInAnimationDuration));
            return animationSequence;
        }

        public Sequence Hide()
        {
            RemoveListeners();
            animationSequence.SafeKill(false);
            animationSequence = DOTween.Sequence();
            animationSequence.Append(view.transform.DOScale(0, FadOutAnimationDuration).SetEase(Ease.Linear));
            animationSequence.Join(view.CanvasGroup.DOFade(0, FadOutAnimationDuration).SetEase(Ease.InQuart));
            animationSequence.Play();
            return animationSequence;
        }

        public void ReturnView(SpawnPool pool)
        {
            pool.Despawn(view);
        }

        public void SetParentSortedInHierarchy(Transform sceneRootTooltipsContainer)
        {
            // The comparison ranks tooltips by world y position.
            view.transform.SetParentSortedInHierarchy(sceneRootTooltipsContainer,
                (t1, t2) => t1.position.y < t2.position.y);
        }

        private void AddListeners()
        {
            view.ActionButton.onClick.AddListener(Clicked);
        }

        private void RemoveListeners()
        {
            view.ActionButton.RemoveAllButtonListeners();
        }


        private void Clicked()
        {
            // The click payload carries the raw island position, without the label offset.
            var islandPosition = new IslandPosition(islandMapOffset.Island, (Vector3)state.IslandPosition);
            InjectionService.Inject(new IslandMapTooltipClickedCommand(islandPosition)).Execute();
        }
    }
}
