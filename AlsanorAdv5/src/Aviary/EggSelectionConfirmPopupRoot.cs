/*
 * Scene references for the egg-selection confirm popup: the fade group, the character container,
 * the confirm and close buttons, and the title, three body and footer texts.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Aviary
{
    public class EggSelectionConfirmPopupRoot : SceneRoot<EggSelectionConfirmPopupRoot, EggSelectionConfirmPopupController>
    {
        public CanvasGroup RootCanvasGroup;
        /// <summary>
        /// Parent transform the controller hands to the character it creates.
        /// </summary>
        public Transform CharacterContainer;

        public SimpleButton ConfirmButton;
        public SimpleButton CloseButton;

        public TextMeshProUGUI TitleText;

        public TextMeshProUGUI BodyText1;
        public TextMeshProUGUI BodyText2;
        public TextMeshProUGUI BodyText3;

        public TextMeshProUGUI FooterText;
    }
}
