/*
 * Scene root for the anniversary popup. It holds the text labels the controller fills from
 * localisation, the container the character is created in, and the close button the controller
 * listens to.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Anniversary
{
    public class AnniversaryPopupRoot : PopupSceneRoot<AnniversaryPopupRoot, AnniversaryPopupController>
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI SubtitleText;
        public TextMeshProUGUI TitleDescriptionText;
        public TextMeshProUGUI GiftTitleText;
        public TextMeshProUGUI GiftDescriptionText;
        public TextMeshProUGUI EnergyTitleText;
        public TextMeshProUGUI EnergyDescriptionText;
        public TextMeshProUGUI EnergyMultiplierText;
        public TextMeshProUGUI CloseButtonText;
        public RectTransform CharacterContainer;
        public Button CloseButton;
    }
}
