/*
 * Base view shared by every shop card kind: the item name text, the item image view, and images
 * tinted with the not-final or final asset color. A canvas group and a scaler are exposed
 * read-only from private serialized fields.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public abstract class ShopCard : MonoBehaviour, ICellView, IListCard
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private HorizontalCellViewScaler scaler;

        public TextMeshProUGUI ItemName;
        public IsoItemUIView IsoItemUiView;
        public Image[] AssetNotFinalImages;
        public Color AssetNotFinalColor;
        public Color AssetFinalColor;

        public CanvasGroup CanvasGroup
        {
            get { return canvasGroup; }
        }

        public HorizontalCellViewScaler Scaler
        {
            get { return scaler; }
        }
    }
}
