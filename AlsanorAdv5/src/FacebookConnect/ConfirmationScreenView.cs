/*
 * Holds inspector references for a confirmation screen: a canvas group, a card anchor, confirm,
 * back and help buttons, and title, body and button labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.FacebookConnect
{
    public class ConfirmationScreenView : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
        public RectTransform CardAnchor;
        public Button ConfirmButton;
        public Button BackButton;
        public Button HelpButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        public TextMeshProUGUI ConfirmButtonText;
        public TextMeshProUGUI BackButtonText;
    }
}
