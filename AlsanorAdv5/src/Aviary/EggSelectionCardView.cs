/*
 * Holds the inspector-assigned UI parts of one egg selection card, which
 * EggSelectionCardController fills with texts and the egg sprite and animates through
 * CellViewScaler and CanvasGroup.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Aviary
{
    public class EggSelectionCardView: MonoBehaviour
    {
        public TextMeshProUGUI EggNameText;
        public TextMeshProUGUI EggSpecsText;
        public TextMeshProUGUI ButtonText;
        public ColorFxImage EggImage;
        public Button SelectButton;
        public SimpleButton CardButton;
        public HorizontalCellViewScaler CellViewScaler;
        public CanvasGroup CanvasGroup;
        public LoadingProgressView ProgressView;
    }
}
