/*
 * Holds the popup's scene references: the message text plus the confirm and cancel buttons.
 */
using UnityEngine;

namespace Alsanor.Adv5.Settings
{
    public class ConfirmPopupRoot : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI ConfirmText = null;
        public UnityEngine.UI.Button ConfirmButton = null;
        public UnityEngine.UI.Button CancelButton = null;
    }
}
