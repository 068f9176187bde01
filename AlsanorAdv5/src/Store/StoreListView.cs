/*
 * Holds scene references for the store's scrolling list: its scroll rect, its canvas group and
 * three product cards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Store
{
    public class StoreListView : MonoBehaviour
    {
        public ScrollRect ScrollRect;
        public CanvasGroup CanvasGroup;
        public StoreCardView CoinsCard;
        public StoreCardView DiamondsCard;
        public StoreCardView StarboxCard;
    }
}
