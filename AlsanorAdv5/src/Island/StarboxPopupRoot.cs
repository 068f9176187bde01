using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The star box popup: the star and mastery boxes the player holds, a button to open one of
    /// each, and the cards the last opened box gave. A tap on a box opens its info popup, which
    /// writes and fades in its description in DescriptionText.
    /// </summary>
    public class StarboxPopupRoot : PopupSceneRoot<StarboxPopupRoot, StarboxPopupController>
    {
        public Button CloseButton;

        public Button StarBoxButton;
        public Button OpenStarboxButton;
        public TextMeshProUGUI StarBoxAmountText;

        public Button MasteryBoxButton;
        public Button OpenMasteryboxButton;
        public Image MasteryBoxButtonHighlight;
        public TextMeshProUGUI MasteryBoxAmountText;

        public StarBoxCardView[] Cards;

        public TextMeshProUGUI DescriptionText;
    }
}
