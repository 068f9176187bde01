using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark {
    /// <summary>
    /// Scene references used by LandmarkPopupController.
    /// </summary>
    public class LandmarkPopupRoot : PopupSceneRoot<LandmarkPopupRoot, LandmarkPopupController> {
        public Button CloseButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI LevelText;
    }
}
