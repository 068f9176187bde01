/*
 * Holds the sell popup's scene references for SellIsoItemPopupController: title and body texts,
 * cancel and sell buttons, the sell button label and a blocking background listener.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class SellIsoItemPopupRoot : PopupSceneRoot<SellIsoItemPopupRoot, SellIsoItemPopupController>
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        public Button CancelButton;
        public Button SellButton;
        public TextMeshProUGUI SellButtonText;
        public PointerListener BlockingBackground;
    }
}
