/*
 * Base card view for store items. It holds the title, amount and buy-button widgets, plus two
 * button sprites for diamond and in-app purchases. It also exposes its serialized canvas group and
 * horizontal cell scaler through read-only properties.
 */
namespace Alsanor.Adv5.Store
{
    using Shared;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using Core;

    public class StoreCardView : MonoBehaviour, IListCard, ICellView
    {
        public Sprite DiamondsButtonSprite;
        public Sprite IapButtonSprite;

        [SerializeField]
        private CanvasGroup canvasGroup;
        [SerializeField]
        private HorizontalCellViewScaler scaler;
        public Canvas ParentCanvas;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI AmountText;
        public Button BuyButton;
        public Image BuyButtonImage;
        public TextMeshProUGUI BuyButtonText;

        public CanvasGroup CanvasGroup
        {
            get
            {
                return this.canvasGroup;
            }
        }

        public HorizontalCellViewScaler Scaler
        {
            get
            {
                return this.scaler;
            }
        }
    }
}
