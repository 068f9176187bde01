/*
 * Sets a dot cell's title to a localised text chosen by phase: egg keys during Incubation and bird
 * keys otherwise, each numbered by the cell's DotLocaIndex.
 */
namespace Alsanor.Adv5.Aviary {

    using Landmark;
    using Services;

    public class HatchingDotSequenceController : DotSequenceController {

        private static string EggKey = "egg.dot.{0}";
        private static string BirdKey = "bird.dot.{0}";

        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }

        protected override void InitCustomText() {
            string key = AviaryStateService.GetBirdPhase() != BirdPhase.Incubation ? BirdKey : EggKey;

            View.Title.text = LocalisationService.GetText(string.Format(key, Data.DotLocaIndex));
        }
    }
}
