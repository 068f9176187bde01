/*
 * Holds the serialized references for the player profile popup: object groups for one's own
 * profile and for another player's, action buttons, avatar, name and level texts, the report UI
 * with its count, tutorial anchors, and the info and debug containers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Settings;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class PlayerProfilePopupRoot : PopupSceneRoot<PlayerProfilePopupRoot, PlayerProfilePopupRootController>
    {
        /// <summary>
        /// The root only stores these groups; nothing here shows or hides them.
        /// </summary>
        public GameObject[] OwnProfileComponents;
        public GameObject[] OtherProfileComponents;
        public Button CloseButton;
        public Button ReportButton;
        public Button UnReportButton;
        public Button VisitButton;
        public Button FacebookButton;
        public GameObject Spinner;
        public Image AvatarBackgroundImage;
        public Image AvatarImage;
        public Image FacebookImage;
        public TextMeshProUGUI JuneLevelText;
        public TextMeshProUGUI JuneNameText;
        public TextMeshProUGUI OwnFacebookNameText;
        public TextMeshProUGUI FriendsFacebookNameText;
        public TextMeshProUGUI ReportedCount;
        public Button ChangeNameButton;
        public Button ChangeNameContainerButton;
        public Button ChangeAvatarButton;
        public Button ChangeAvatarContainerButton;
        public RectTransform EditNameTutorialAnchor;
        public RectTransform EditAvatarTutorialAnchor;
        public GameObject ReportedContainer;
        public GameObject InfoContainer;
        public GameObject DebugContainer;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI ReportedText;
        public TextMeshProUGUI UnreportText;
        public TextMeshProUGUI VisitButtonText;
        public TextMeshProUGUI FacebookButtonText;

        /// <summary>
        /// Returns the friends list, settings, cafe and club profile root types as this popup's
        /// sources.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[]
            {
                typeof(FriendsListPopupRoot),
                typeof(SettingsRoot),
                typeof(CafeRoot),
                typeof(ClubProfileRoot)
            };
        }
    }
}
