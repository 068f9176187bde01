/*
 * Holds the scene references for the confirmation screen that creates or edits a club. It covers
 * the texts, the avatar preview, the name and about fields each with an edit container, the value
 * labels with their change buttons, and the create button.
 */
using Adv5.Alsanor.Clubs;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationConfirmationRoot : PopupSceneRoot<ClubCreationConfirmationRoot, ClubCreationConfirmationController>
    {
        public Button CloseButton;

        #region Title & Description
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Description;
        #endregion

        #region Avatar
        public ClubAvatarView Avatar;
        public Button ChangeAvatarButton;
        #endregion

        #region TextField Buttons
        /// <summary>
        /// The controller shows or hides this depending on the mode and on whether the field has
        /// focus; the about container below follows the same focus rule.
        /// </summary>
        public RectTransform NameEditContainer;
        public TMP_InputField NameInputField;

        public RectTransform AboutEditContainer;
        public TMP_InputField AboutInputField;

        public TextMeshProUGUI MeetingTimeValue;
        public Button ChangeMeetingTimeButton;

        public TextMeshProUGUI LanguageValue;
        public Button ChangeLanguageButton;

        public TextMeshProUGUI ClubTypeValue;
        public Button ChangeClubTypeButton;
        #endregion

        public SimpleButton CreateButton;

        /// <summary>
        /// Returns the root types listed as this popup's sources.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[] {typeof(CafeRoot), typeof(ClubBrowserRoot), typeof(ClubProfileRoot) };
        }
    }
}
