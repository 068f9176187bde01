/*
 * Decides when an aviary building shows its tooltip and sets that tooltip up from the bird's
 * progress. DoesRespond allows it only for an aviary at max level that is not in the
 * finished-incubation-while-upgrading state. Display wires both buttons to one tap handler, picks
 * a state icon, and then chooses between the plain background button and the video-ad button. A
 * tap always deselects first, then either finishes hatching and releases the bird or opens the
 * landmark popup anchored to the tooltip.
 */
using UnityEngine;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Island {
    public class AviaryTooltipController : TooltipViewController {
        /// <summary>
        /// Returned unchanged by Offset() and used together with the Top alignment from
        /// GetAlignment().
        /// </summary>
        private readonly Vector2 offset = new Vector2(-90f, 60f);

        [Inject]
        public AviaryStateService AviaryStateService { get; set; }
        
        [Inject]
        public InjectionService InjectionService { get; set; }
        
        [Inject]
        public IScheduler Scheduler { get; set; }
        
        /// <summary>
        /// Order matters: UpdateButtonState may show or hide BackgroundButton, and the later state
        /// methods overwrite that. A finished phase or no bird in progress goes straight to the
        /// work state; otherwise the bark state decides, and a bark state outside the three cases
        /// leaves the buttons as UpdateButtonState set them.
        /// </summary>
        protected override void Display(IslandTooltipView view) {
            AddListeners(view as AviaryTooltipView);
            UpdateButtonState(view as AviaryTooltipView);

            if(AviaryStateService.CurrentPhaseIsFinished() || !AviaryStateService.HasBirdInProgress()) {
                InitStateWorkAvailable(view as AviaryTooltipView);
                return;
            }

            var barkState = AviaryStateService.GetBarkState(isoItem, Scheduler.UtcNow);
            
            switch (barkState) {
                case BarkState.RenovationAvailable:
                case BarkState.ExtraShift:
                    InitStateWorkAvailable(view as AviaryTooltipView);
                    break;
                case BarkState.VideoAdsAvailable:
                    InitStateAdAvailable(view as AviaryTooltipView);
                    break;
            }
        }

        void AddListeners(AviaryTooltipView view) {
            // Clearing before adding keeps one handler per button when the same view is displayed
            // again.
            view.BackgroundButton.onClick.RemoveAllListeners();
            view.BackgroundButton.onClick.AddListener(OnTooltipTap);

            view.VideoAdAvailableButton.onClick.RemoveAllListeners();
            view.VideoAdAvailableButton.onClick.AddListener(OnTooltipTap);
        }

        public override bool DoesRespond() {
            return isoItem.IsAviary() && isoItem.HasReachedMaxLevel() && IsNotInUpgradeProgress();
        }

        bool IsNotInUpgradeProgress() {
            // False only when all three hold: the phase is finished, the bird is in incubation and
            // the building is upgrading.
            return !(AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Incubation && isoItem.IsUpgradeInProgress);
        }

        void OnTooltipTap() {
            // Only a finished hatching phase releases the bird; every other state, including a
            // finished incubation, opens the landmark popup.
            InjectionService.Inject(new DeselectionCommand()).Execute();

            if (AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Hatching) {
                InjectionService.Inject(new FinishHatchingAndReleaseBirdCommand(isoItem)).Execute();
            }
            else {
                InjectionService.Inject(new OpenLandmarkPopupCommand(isoItem, view.GetComponent<RectTransform>())).Execute();
            }
        }

        void UpdateButtonState(AviaryTooltipView aviaryTooltipView) {
            // With no matching icon the current icons are left as they are and the background
            // button is hidden, though Display may show it again afterwards.
            var activeIcon = GetActiveIcon(aviaryTooltipView);
            if (activeIcon.IsNotNull()) {
                HideIcons(aviaryTooltipView);
                activeIcon.gameObject.SetActive(true);
            }

            aviaryTooltipView.BackgroundButton.gameObject.SetActive(activeIcon.IsNotNull());
        }

        static void HideIcons(AviaryTooltipView aviaryTooltipView) {
            aviaryTooltipView.EggSelectionImage.gameObject.SetActive(false);
            aviaryTooltipView.HatchImage.gameObject.SetActive(false);
            aviaryTooltipView.BirdReleaseImage.gameObject.SetActive(false);
            aviaryTooltipView.BirdUpgradeImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Checked in priority order: no bird gives egg selection, finished incubation gives hatch,
        /// finished hatching gives release, an available renovation gives upgrade, and anything
        /// else gives null.
        /// </summary>
        UnityEngine.UI.Image GetActiveIcon(AviaryTooltipView aviaryTooltipView) {
           
            if (!AviaryStateService.HasBirdInProgress()) {
                return aviaryTooltipView.EggSelectionImage;
            }

            if (AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Incubation) {
                return aviaryTooltipView.HatchImage;
            }

            if (AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Hatching) {
                return aviaryTooltipView.BirdReleaseImage;
            }

            if(AviaryStateService.GetBarkState(isoItem, Scheduler.UtcNow) == BarkState.RenovationAvailable ) {
                return aviaryTooltipView.BirdUpgradeImage;
            }

            return null;
        }

        void InitStateWorkAvailable(AviaryTooltipView view) {
            view.BackgroundButton.gameObject.SetActive(true);
            view.VideoAdAvailableButton.gameObject.SetActive(false);
        }

        void InitStateAdAvailable(AviaryTooltipView view) {
            view.BackgroundButton.gameObject.SetActive(false);
            view.VideoAdAvailableButton.gameObject.SetActive(true);
        }

        public override Alignment GetAlignment() => Alignment.Top;

        public override Vector2 Offset() {
            return offset;
        }
    }
}
