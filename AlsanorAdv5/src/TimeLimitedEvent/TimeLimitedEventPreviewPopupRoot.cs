/*
 * Holds the scene references for the preview popup; the controller writes the four texts and hooks
 * the close button and the touch blocker.
 */
namespace Alsanor.Adv5.TimeLimitedEvent
{
    using Core;
    using TMPro;
    using UnityEngine.UI;

    public class TimeLimitedEventPreviewPopupRoot : PopupSceneRoot<TimeLimitedEventPreviewPopupRoot, TimeLimitedEventPreviewPopupController>
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI NextEvent;
        public TextMeshProUGUI Countdown;
        public TextMeshProUGUI MoreInfo;

        public Button CloseButton;
        public PointerListener TouchBlocker;
    }
}
