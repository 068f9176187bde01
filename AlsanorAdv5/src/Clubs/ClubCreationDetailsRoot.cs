/*
 * Holds the scene references of the details popup: a title, value and change button for each of
 * meeting time, language and club type, plus the header texts and the close, back and next
 * buttons. The controller fills all of these and wires them.
 */
using System;
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationDetailsRoot : PopupSceneRoot<ClubCreationDetailsRoot, ClubCreationDetailsController>
    {
        public Button CloseButton;

        public TextMeshProUGUI Title;
        public TextMeshProUGUI Description;

        public TextMeshProUGUI MeetingTimeTitle;
        public TextMeshProUGUI MeetingTimeValue;
        public Button ChangeMeetingTimeButton;

        public TextMeshProUGUI LanguageTitle;
        public TextMeshProUGUI LanguageValue;
        public Button ChangeLanguageButton;

        public TextMeshProUGUI ClubTypeTitle;
        public TextMeshProUGUI ClubTypeValue;
        public Button ChangeClubTypeButton;

        /// <summary>
        /// SimpleButton exposes a text property, which the controller sets to the localized
        /// previous and next labels.
        /// </summary>
        public SimpleButton BackButton;
        public SimpleButton NextButton;

        public ClubCreationDetailsRoot()
        {

        }

        /// <summary>
        /// Builds a new array on each call, naming CafeRoot and ClubBrowserRoot as popup sources.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[] {typeof(CafeRoot), typeof(ClubBrowserRoot)};
        }
    }
}
