/*
 * Holds the quit popup's scene references for QuitPopupController: a blocking background listener,
 * close, cancel and confirm buttons, title, body and button label texts, and a loading indicator
 * text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// Quit popup
    public class QuitPopupRoot : PopupSceneRoot<QuitPopupRoot, QuitPopupController>
    {
        public PointerListener BlockingBackground;
        public Button CloseButton;

        public TextMeshProUGUI Title;
        public TextMeshProUGUI Body;
        public TextMeshProUGUI CancelButtonText;
        public TextMeshProUGUI ConfirmButtonText;

        public Button CancelButton;
        public Button ConfirmButton;
        

        public TextMeshProUGUI LoadingIndicator;
    }
}
