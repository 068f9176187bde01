/*
 * Drives the name label that floats over one island on the map. It fills in the localised island
 * name, places the label at the island's map offset scaled through a curve, and plays animator
 * states for showing, emphasizing and hiding. The injected properties must be set before Init,
 * which uses all three. Show, Hide and DeEmphasize keep isShown and isEmphasized in step with the
 * last state played, so each exit animation matches how the label came in.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandDescriptionController: IDisposable
    {
        [Inject]
        public IslandMapContentController IslandMapContentController { private get; set; }
        
        [Inject]
        public IslandMapUIController IslandMapUIController { private get; set; }
        
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        private readonly IslandDescriptionView view;
        private readonly IslandMapOffset islandMapOffset;
        private readonly bool isSecondary;
        private static readonly Vector3 SecondaryScaleFactor = new Vector3(0.8f, 0.8f, 0.8f);

        private static readonly int SelectId = Animator.StringToHash("SELECT");
        private static readonly int InId = Animator.StringToHash("IN");
        private static readonly int DeselectId = Animator.StringToHash("DESELECT");
        private static readonly int DeselectedOutId = Animator.StringToHash("DESELECTED_OUT");
        private static readonly int SelectedOutId = Animator.StringToHash("SELECTED_OUT");
        
        private Vector3 baseScale;

        private bool isEmphasized;
        private bool isShown;

        public IslandDescriptionController(IslandDescriptionView view, IslandMapOffset islandMapOffset, bool isSecondary)
        {
            this.view = view;
            this.islandMapOffset = islandMapOffset;
            this.isSecondary = isSecondary;
        }

        public void Init()
        {
            // Secondary labels start at 80% of full size.
            baseScale = isSecondary ? SecondaryScaleFactor : Vector3.one;
            InitText();
            // Places the label at once, using the curve's value at 0.
            UpdatePosition(0);
        }
        
        public void Dispose()
        {
            view.DestroyOwner();
        }

        public void UpdatePosition(float scaleFactor)
        {
            var content = IslandMapContentController.SceneRoot;
            var islandPosition = islandMapOffset.Offset;
            var viewPosition = IslandMapUIController.SceneRoot.Canvas.WorldToCanvasWorldSpace(islandPosition, content.MapCamera);
            
            view.transform.position = viewPosition;
            // SizeCurve maps the given factor to a multiplier on the base scale. For example, a
            // curve value of 1.5 on a secondary label gives 0.8 × 1.5 = 1.2.
            view.transform.localScale = baseScale * view.SizeCurve.Evaluate(scaleFactor);
        }

        public void Show(bool isEmphasized)
        {
            this.isEmphasized = isEmphasized;
            isShown = true;
            var animationId = this.isEmphasized ? SelectId : InId;
            view.Animator.Play(animationId);
        }

        public void Hide()
        {
            // Hiding an already hidden label plays nothing. The out state chosen matches whether
            // the label was shown emphasized.
            if (isShown)
            {
                var animationId = isEmphasized ? SelectedOutId : DeselectedOutId;
                view.Animator.Play(animationId);
            }

            isShown = false;
        }

        private void InitText()
        {
            view.IslandNameText.text = LocalisationService.GetText(islandMapOffset.Island.ToLocaKey());
        }

        public void DeEmphasize()
        {
            // Plays DESELECT only when leaving the emphasized state, but clears the flag in every
            // case.
            if (isEmphasized)
            {
                view.Animator.Play(DeselectId);
            }

            isEmphasized = false;
        }
    }
}
