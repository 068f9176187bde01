/*
 * Command that asks the injected store popup controller to open box info for a card index,
 * anchored at the origin RectTransform.
 */
namespace Alsanor.Adv5.Store
{
    using Core;
    using UnityEngine;

    public class OpenStoreBoxInfoCommand : ICommand
    {
        private readonly int cardIndex;
        private readonly RectTransform origin;

        public OpenStoreBoxInfoCommand(int cardIndex, RectTransform origin)
        {
            this.cardIndex = cardIndex;
            this.origin = origin;
        }

        [Inject]
        public StorePopupController StorePopupController { private get; set; }

        public void Execute()
        {
            StorePopupController.OpenBoxInfo(cardIndex, origin);
        }
    }
}
