using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark {
    /// <summary>
    /// Scene references used by LandmarkPopupController: as the aviary's hatching popup, the
    /// landmark character's bark with its buttons and the sequence of the level's steps.
    /// </summary>
    public class LandmarkPopupRoot : PopupSceneRoot<LandmarkPopupRoot, LandmarkPopupController> {
        public Button CloseButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI LevelText;
        public LandmarkBarkView BarkView;
        public SequenceListView SequenceListView;
    }
}
