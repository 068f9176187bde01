/*
 * Error popup root exposing title and body labels and a single OK button with its label, for its
 * controller to fill in and wire up.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.FacebookConnect {
    public class FacebookConnectErrorPopupRoot : PopupSceneRoot<FacebookConnectErrorPopupRoot, FacebookConnectErrorPopupController> {
        
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        
        public Button OkayButton;
        public TextMeshProUGUI OkayButtonText;
    }
}
