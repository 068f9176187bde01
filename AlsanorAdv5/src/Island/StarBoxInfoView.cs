/*
 * Scene references for the box info panel: a root that slides between two anchored X positions, a
 * scrolling list of reward rows, localised labels, and the odds colour for each box type.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Island
{
    public class StarBoxInfoView : MonoBehaviour
    {
        [Header("Positioning")]
        public RectTransform Root;
        public RectTransform ListContent;

        /// <summary>
        /// Anchored X the root slides to when it hides. InPosition is the X it slides to when it is
        /// shown.
        /// </summary>
        public int OutPosition;
        public int InPosition;

        [Header("Buttons")]
        public Button CloseButton;
        
        [Header("Items")]
        public ScrollRect ScrollRect;
        /// <summary>
        /// Row templates, one per item type. The controller hides them and clones one for each
        /// reward.
        /// </summary>
        public StarBoxInfoItemView[] InfoItemViews;
        
        [Header("Localisation")]
        public TextMeshProUGUI TitleLabel;
        public TextMeshProUGUI SubtitleLabel;
        public TextMeshProUGUI ItemsLabel;
        public TextMeshProUGUI AmountLabel;
        public TextMeshProUGUI OddsLabel;
        public TextMeshProUGUI DescriptionText;
        
        [Header("Colors")]
        public Color StarboxColor;
        public Color MasteryboxColor;
    }
}
