/*
 * Scene references for the reward box popup: the two box images, the claim button and its label.
 */
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject {
    public class RewardBoxPopupRoot : PopupSceneRoot<RewardBoxPopupRoot, RewardBoxPopupController>
    {
        public Image StarboxImage;
        public Image MasteryboxImage;
        public Button ClaimButton;
        public TextMeshProUGUI ButtonText;
    }
}
