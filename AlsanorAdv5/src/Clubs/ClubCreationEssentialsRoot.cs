/*
 * Holds the scene references of the name and description step: a title, placeholder, input field
 * and edit container for each field, plus the header texts and the close, back and next buttons.
 * It lists CafeRoot and ClubBrowserRoot as popup sources.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationEssentialsRoot : PopupSceneRoot<ClubCreationEssentialsRoot, ClubCreationEssentialsController>
    {
        public Button CloseButton;

        public TextMeshProUGUI Title;
        public TextMeshProUGUI Description;

        /// <summary>
        /// The controller hides this while the name field has focus and shows it again on deselect.
        /// </summary>
        public RectTransform NameEditContainer;
        public TextMeshProUGUI NameTitle;
        public TextMeshProUGUI NamePlaceholder;
        public TMP_InputField NameInputField;

        public RectTransform AboutEditContainer;
        public TextMeshProUGUI AboutTitle;
        public TextMeshProUGUI AboutPlaceholder;
        public TMP_InputField AboutInputField;

        public SimpleButton BackButton;
        public SimpleButton NextButton;

        public ClubCreationEssentialsRoot()
        {

        }

        public override Type[] GetPopupSources()
        {
            return new[] {typeof(CafeRoot), typeof(ClubBrowserRoot)};
        }
    }
}
