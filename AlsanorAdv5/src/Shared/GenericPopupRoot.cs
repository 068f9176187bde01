/*
 * Inspector-assigned view for the generic popup: both buttons, the canvas whose sorting order
 * places the character, the text fields, the background sprites indexed by button color, and the
 * touch blocker toggled around the blur.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class GenericPopupRoot : PopupSceneRoot<GenericPopupRoot, GenericPopupController>
    {
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button ConfirmButton;
        [SerializeField] public Canvas MainCanvas;
        [SerializeField] public Transform CharacterContainer;
        [SerializeField] public TextMeshProUGUI BodyText;
        [SerializeField] public TextMeshProUGUI TitleText;
        [SerializeField] public TextMeshProUGUI ButtonText;
        [SerializeField] public Sprite[] ButtonBackgrounds;
        [SerializeField] public GameObject Touchblocker;

    }
}
