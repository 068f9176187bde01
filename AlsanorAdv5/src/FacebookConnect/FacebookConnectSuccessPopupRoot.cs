using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.FacebookConnect
{
    /// <summary>
    /// View references for the popup shown once the game is connected to Facebook: title, body, the
    /// connected name and the OK button.
    /// </summary>
    public class FacebookConnectSuccessPopupRoot : PopupSceneRoot<FacebookConnectSuccessPopupRoot, FacebookConnectSuccessPopupController>
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        public TextMeshProUGUI ConnectedAsText;

        public Button OkayButton;
        public TextMeshProUGUI OkayButtonText;
    }
}
