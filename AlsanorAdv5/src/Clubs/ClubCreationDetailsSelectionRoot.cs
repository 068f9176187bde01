/*
 * Holds the scene references of the selection popup: the description label, the text colours for
 * selected and unselected rows, the scroll view with its row prototype, and the confirm and close
 * buttons. Its only popup source is ClubCreationDetailsRoot.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationDetailsSelectionRoot : PopupSceneRoot<ClubCreationDetailsSelectionRoot, ClubCreationDetailsSelectionController>
    {
        public TextMeshProUGUI Description;
        /// <summary>
        /// Text colour for the selected row; DefaultLanguageColor is used for every other row.
        /// </summary>
        public Color SelectedLanguageColor;
        public Color DefaultLanguageColor;
        public ScrollRect ScrollRect;
        /// <summary>
        /// Cloned once per value into ScrollRect.content.
        /// </summary>
        public ClubCreationDetailsSelectionView ViewPrefab;
        public SimpleButton ConfirmButton;
        public Button CloseButton;

        public ClubCreationDetailsSelectionRoot()
        {

        }

        public override Type[] GetPopupSources()
        {
            return new[] {typeof(ClubCreationDetailsRoot)};
        }
    }
}
