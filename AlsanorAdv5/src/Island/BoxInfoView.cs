/*
 * Holds the inspector-assigned references that BoxInfoController fills: header labels, scroll
 * rect, list container and template rows.
 */
namespace Alsanor.Adv5.Island
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    // ReSharper disable InconsistentNaming
    public class BoxInfoView : MonoBehaviour
    {
        [Header("Positioning")]
        public RectTransform Root;
        public RectTransform ListContent;

        [Header("Buttons")]
        public Button CloseButton;
        
        [Header("Items")]
        public ScrollRect ScrollRect;
        /// <summary>
        /// One template per reward type; the controller keys them by ItemType and hides them all.
        /// </summary>
        public StarBoxInfoItemView[] InfoItemViews;

        [Header("Localisation")]
        public TextMeshProUGUI TitleLabel;
        public TextMeshProUGUI SubtitleLabel;
        public TextMeshProUGUI ItemsLabel;
        public TextMeshProUGUI AmountLabel;
        public TextMeshProUGUI OddsLabel;
    }
}
