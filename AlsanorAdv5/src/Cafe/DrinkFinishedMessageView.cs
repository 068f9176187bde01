/*
 * Cell view for a finished-drink log entry. Setting MessageText writes the same text to both the
 * visible and the invisible label, and reading it returns the visible label's text.
 */
namespace Alsanor.Adv5.Cafe {
    using TMPro;
    using UnityEngine.UI;

    public class DrinkFinishedMessageView : ActivityLogMessageView {
        public Image LeftImage;
        public TextMeshProUGUI VisibleText;
        public TextMeshProUGUI InvisibleText;
        public string MessageText {
            get {
                return VisibleText.text;
            }

            set {
                VisibleText.text = value;
                InvisibleText.text = value;
            }
        }
    }
}
