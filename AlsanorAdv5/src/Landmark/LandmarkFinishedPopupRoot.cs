/*
 * Inspector references for the finished-landmark popup: both buttons, the main canvas used for
 * character sorting, the character container, and the title, body and button texts.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark {
    public class LandmarkFinishedPopupRoot : PopupSceneRoot<LandmarkFinishedPopupRoot, LandmarkFinishedPopupController> {
        public Button CloseButton;
        public Button ConfirmButton;
        public Canvas MainCanvas;
        public Transform CharacterContainer;
        public TextMeshProUGUI BodyText;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI ButtonText;
    }
}
