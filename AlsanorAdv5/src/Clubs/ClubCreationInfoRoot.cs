/*
 * Holds the scene references of the disclaimer popup: the title, the scroll view with the viewport
 * and content rects the controller compares, the description text and the accept button with its
 * label.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationInfoRoot : PopupSceneRoot<ClubCreationInfoRoot, ClubCreationInfoController>
    {
        public Button CloseButton;

        public TextMeshProUGUI Title;

        public ScrollRect ScrollRect;

        /// <summary>
        /// Its height is compared with ContentContainer's to decide whether scrolling is needed at
        /// all.
        /// </summary>
        public RectTransform ContentParent;

        public RectTransform ContentContainer;

        public TextMeshProUGUI Description;
        public Button AcceptButton;
        public TextMeshProUGUI AcceptButtonText;

        public ClubCreationInfoRoot()
        {

        }

        public override Type[] GetPopupSources()
        {
            return new[] {typeof(CafeRoot), typeof(ClubBrowserRoot)};
        }
    }
}
