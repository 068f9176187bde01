/*
 * Popup scene root for the connection popup. It holds the title and body text plus the retry and
 * cancel buttons with their label texts, typed to pair with ConnectionPopupController.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.ConnectionPopup
{
    public class ConnectionPopupRoot : PopupSceneRoot<ConnectionPopupRoot, ConnectionPopupController>
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Body;
        public TextMeshProUGUI ButtonRetryText;
        public Button ButtonRetry;
        public TextMeshProUGUI ButtonCancelText;
        public Button ButtonCancel;
    }
}
