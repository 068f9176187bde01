/*
 * Holds the aviary tooltip's two buttons and four state icons, which its controller switches on
 * and off from the bird's state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island {
    public class AviaryTooltipView : IslandTooltipView {
        public Core.SimpleButton BackgroundButton;
        public Core.SimpleButton VideoAdAvailableButton;
        public Image EggSelectionImage;
        public Image BirdUpgradeImage;
        public Image HatchImage;
        public Image BirdReleaseImage;
    }
}
