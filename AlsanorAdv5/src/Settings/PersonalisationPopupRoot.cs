/*
 * Holds the scene references that the personalisation popup controller writes its texts into and
 * hooks its button clicks on.
 */
using System;
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Settings
{
    public class PersonalisationPopupRoot : PopupSceneRoot<PersonalisationPopupRoot, PersonalisationPopupController>
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI SubtitleText;
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI FooterText;

        public Button ConfirmButton;
        public TextMeshProUGUI ConfirmButtonText;
        public Button CancelButton;
        public TextMeshProUGUI CancelButtonText;

        /// <summary>
        /// Declares SettingsRoot as the only popup this one opens from.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[] { typeof(SettingsRoot) };
        }
    }
}
