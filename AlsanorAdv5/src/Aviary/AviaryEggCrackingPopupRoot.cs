/*
 * Holds the scene references that the egg-cracking popup controller reads and wires: the fade
 * group, egg and hatchling images, buttons, texts, animator and the naming input.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Aviary
{
    public class AviaryEggCrackingPopupRoot : SceneRoot<AviaryEggCrackingPopupRoot, AviaryEggCrackingPopupController>
    {
        public CanvasGroup RootCanvasGroup;

        public Image EggImage;
        public Image BirdImage;

        public Button EggStepButton;

        public TextMeshProUGUI EggNameText;

        public TextMeshProUGUI TapToContinueText;

        public SimpleButton NextButton;

        public Animator Animator;

        [Header("Naming Bird")]
        public SimpleButton ChangeNameButton;
        public TMP_InputField NameInputField;
        public TextMeshProUGUI NameInvalidText;

        /// <summary>
        /// Raw text for the profanity and supported-character filters built in the controller's
        /// Init.
        /// </summary>
        public TextAsset BannedWords;
        public TextAsset SupportedCharacters;
    }
}
