/*
 * Fills the finishing cell of the hatching sequence with a title that depends on the phase and
 * with the bird's icon for the current phase.
 */
namespace Alsanor.Adv5.Aviary {

    using Core;
    using Landmark;
    using Services;
    using Alsanor.Coroutines;
    using UnityEngine;

    public class HatchingLevelSequenceController : LevelSequenceController {

        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }
        [Inject]
        public AviaryIconDownloader AviaryIconDownloader { private get; set; }

        protected override void InitCustomText() {
            if(AviaryStateService.GetBirdPhase() == BirdPhase.Incubation) {
                View.Title.text = LocalisationService.GetText("popup.aviary.incubation.finishstep");
            }
            else {
                View.Title.text = LocalisationService.GetText("popup.aviary.hatching.finishstep");
            }
        }

        protected override void InitImage() {
            // The phase's integer value plus one is the icon index given to both the cached lookup
            // and the async lookup, so both paths ask for the same image.
            var birdPhase = (int)AviaryStateService.GetBirdPhase();
            // A cached icon is used at once. Otherwise it is downloaded with progress reported
            // through OnDownloadProgress, and the pending download is held in loadingFuture until
            // ReplaceIcon runs on completion.
            var level = AviaryIconDownloader.GetIcon(Data.Id, birdPhase + 1);
            if(level != null) {
                ReplaceIcon(level);
            }
            else {
                loadingFuture = AviaryIconDownloader.GetIconAsync(Data.Id, birdPhase + 1, OnDownloadProgress)
                    .OnComplete(ReplaceIcon)
                    .StartAndCatch();
            }
        }
    }
}
