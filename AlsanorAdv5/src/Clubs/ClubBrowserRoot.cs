/*
 * Scene root of the club browser popup, holding its header, list and footer references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Cafe;

namespace Alsanor.Adv5.Clubs
{
    public class ClubBrowserRoot : PopupSceneRoot<ClubBrowserRoot, ClubBrowserController>
    {
        [Header("Header")]
        public Button CloseButton;

        public global::Adv5.Alsanor.Clubs.ClubAvatarView PlayersClubAvatarView;
        public TMPro.TextMeshProUGUI PlayersClubNameText;
        public GameObject PlayersClubHeaderContainer;
        public SimpleButton PlayersClubButton;

        [Header("Body")]
        public ClubListView ClubListView;

        [Header("Footer")]
        public Button CreateClubButton;

        /// <summary>
        /// Reports CafeRoot to the popup base class as the only popup source type.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[]
            {
                typeof(CafeRoot)
            };
        }
    }
}
