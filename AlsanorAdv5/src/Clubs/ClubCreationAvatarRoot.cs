/*
 * Holds the scene references for the avatar step: texts, a preview avatar, three scroll lists that
 * share one cell template, and navigation buttons.
 */
using Adv5.Alsanor.Clubs;
using Alsanor.Adv5.Core;
using System;
using UnityEngine.UI;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationAvatarRoot : PopupSceneRoot<ClubCreationAvatarRoot, ClubCreationAvatarController>
    {
        public ClubAvatarSelectionView ClubAvatarSelectionViewTemplate;
        public Button CloseButton;

        #region Meta Data
        public TMPro.TextMeshProUGUI Title;
        public TMPro.TextMeshProUGUI Description;
        public ClubAvatarView Avatar;
        #endregion

        #region Scroll Rects
        public ScrollRect ColorScrollRect, FrameScrollRect, LogoScrollRect;
        #endregion

        #region Buttons
        public SimpleButton BackButton, NextButton;
        #endregion

        /// <summary>
        /// Returns the root types listed as this popup's sources. The confirmation screen's
        /// change-avatar button is one shown path that opens it.
        /// </summary>
        public override Type[] GetPopupSources()
        {
            return new[] { typeof(ClubBrowserRoot), typeof(ClubCreationEssentialsRoot), typeof(ClubCreationConfirmationRoot) };
        }
    }
}
