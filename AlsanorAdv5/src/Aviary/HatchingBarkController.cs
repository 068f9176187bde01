/*
 * Chooses the speech-bubble text and the main button label for the aviary hatching popup, using
 * the bird phase and progress from the injected AviaryStateService. The base BarkController asks
 * for text through GetBarkText and reports state changes through OnStateChange, and this subclass
 * answers both from the current aviary state, so the service must be injected before either is
 * called.
 */
namespace Alsanor.Adv5.Aviary {

    using System;
    using Coroutines;
    using Core;
    using Landmark;
    using Services;
    using Alsanor.Coroutines;
    using Random = Alsanor.Adv5.Core.Random;

    public class HatchingBarkController : BarkController {

        public HatchingBarkController(LandmarkBarkView view, Action onRenovateAction, Action onWatchAdAction, Action onSkipTimerAction) : base(view, onRenovateAction, onWatchAdAction, onSkipTimerAction) {}

        /// <summary>
        /// Placeholder names passed to the localisation service together with the coloured bird
        /// names in the hatching barks.
        /// </summary>
        private const string CurrentBird = "currentBird";
        private const string PastBird = "pastBird";

        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }

        /// <summary>
        /// The bark type is not used. Only the phase matters, and every phase other than Incubation
        /// uses the bird barks.
        /// </summary>
        protected override string GetBarkText(BarkType barkType) {
            return AviaryStateService.GetBirdPhase() != BirdPhase.Incubation ? GetHatchingPhaseBarkText() : GetIncubationPhaseBarkText();
        }

        protected override void OnStateChange(BarkState state) {
            UpdateButtonText();
        }

        private void UpdateButtonText() {
            // The special labels appear only when a phase config exists and bar progress is one
            // short of bars per level, so the next press completes the level. For example, with 5
            // bars per level, progress 4 shows hatch or release and progress 3 shows the progress
            // label.
            if(AviaryStateService.GetCurrentBirdPhaseConfig().HasValue && AviaryStateService.GetBarProgress() == AviaryStateService.GetBarsPerLevel() - 1) {
                if(AviaryStateService.GetBirdPhase() == BirdPhase.Incubation) {
                    view.RenovationButton.text = LocalisationService.GetText("popup.aviary.hatch.button");
                }
                else {
                    view.RenovationButton.text = LocalisationService.GetText("popup.aviary.release.button");
                }
            }
            else {
                view.RenovationButton.text = LocalisationService.GetText("popup.aviary.progress.button");
            }
        }

        private string GetIncubationPhaseBarkText() {
            string barkTextId = Random.Next(1) != 1 ? AviaryConstants.EggBark : AviaryConstants.BirdEggBark;

            return LocalisationService.GetText(string.Format(barkTextId, Random.Next(1, AviaryConstants.BarkAmount)));
        }

        private string GetHatchingPhaseBarkText() {
            OptionalResult<string> pastBird = AviaryStateService.GetRandomPreviousBirdName();
            OptionalResult<string> currentBird = AviaryStateService.GetCurrentBirdName();
            TextMeshProConstants TMPColors = TextMeshProConstants.AviaryBirdName;
            float randomValue = Random.NextFloat(0, 1);

            // randomValue is in [0, 1). Below 0.35 with a past bird gives a bark naming both
            // birds, below 0.7 with a current bird gives a bark naming the current bird, and
            // anything else gives an egg bark. Without a past bird, a value such as 0.2 falls
            // through to the current-bird case.
            if(randomValue < 0.35f && pastBird.HasValue) {
                string barkText = string.Format(AviaryConstants.BirdBark, "past", Random.Next(1, AviaryConstants.BarkAmount));
                string pastBirdName = TMPColors.ToColourisedString(pastBird.Value).ToBold();
                string currentBirdName = TMPColors.ToColourisedString(currentBird.Value).ToBold();

                return LocalisationService.GetText(barkText, new object[] { PastBird, pastBirdName, CurrentBird, currentBirdName });
            }

            if(randomValue < 0.7f && currentBird.HasValue) {
                string barkText = string.Format(AviaryConstants.BirdBark, "current", Random.Next(1, AviaryConstants.BarkAmount));
                string currentBirdName = TMPColors.ToColourisedString(currentBird.Value).ToBold();

                return LocalisationService.GetText(barkText, new object[] { CurrentBird, currentBirdName });
            }

            return LocalisationService.GetText(string.Format(AviaryConstants.BirdEggBark, Random.Next(1, AviaryConstants.BarkAmount)));
        }
    }
}
