/*
 * Holds the inspector references that the name-selection controller reads: texts, buttons, the
 * input field, the two text assets its filters are built from, and the two anchored positions the
 * panel tweens between.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class PlayerProfileNameSelectionPopupRoot : PopupSceneRoot<PlayerProfileNameSelectionPopupRoot, PlayerProfileNameSelectionPopupController>
    {
        public TextMeshProUGUI BodyText;
        public TextMeshProUGUI NameInvalidText;
        public TextMeshProUGUI TitleText;
        public Button BuyNameChangeButton;
        public Button CancelNameChangeButton;
        public TextMeshProUGUI NameChangePriceText;
        public TMP_InputField NameInputField;
        public TextAsset BannedWords;
        public TextAsset SupportedCharacters;
        public Vector2 KeyboardOnTopOffset;
        public Vector2 KeyboardCenteredOffset;

        /// <summary>
        /// Returns the profile popup root as the only popup source.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[] {
                typeof(PlayerProfilePopupRoot)
            };
        }
    }
}
