/*
 * Card view fields for an icon chosen from several sprites and a best-value badge.
 */
namespace Alsanor.Adv5.Store
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class SpecialOfferStoreCardView : StoreCardView
    {
        public Image Icon;
        public Sprite[] Icons;
        public GameObject SpecialOffer;
        public TextMeshProUGUI SpecialOfferText;
    }
}
