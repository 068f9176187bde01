/*
 * Holds the scene references the generic character popup controller reads: its two buttons, the
 * canvas that sets the character's sorting order, the character container, three text fields and
 * the button background sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class GenericCharacterPopupRoot : PopupSceneRoot<GenericCharacterPopupRoot, GenericCharacterPopupController>
    {
        public Button CloseButton;
        public Button ConfirmButton;
        public Canvas MainCanvas;
        public Transform CharacterContainer;
        public TextMeshProUGUI BodyText;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI ButtonText;
        /// <summary>
        /// Indexed by the ButtonColor value, so a Red setting reads index 2.
        /// </summary>
        public Sprite[] ButtonBackgrounds;
    }
}
