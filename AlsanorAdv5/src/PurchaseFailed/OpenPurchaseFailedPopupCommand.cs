using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using UnityEngine.Purchasing;

namespace Alsanor.Adv5.PurchaseFailed
{
    /// <summary>
    /// Opens the purchase-failed popup over the store that a refused payment leaves (the reason
    /// is not known); ends when it is shown.
    /// </summary>
    public class OpenPurchaseFailedPopupCommand : ICommandAsync
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public IEnumerator Execute()
        {
            return PopupLoader.Load<PurchaseFailedPopupRoot, PurchaseFailedPopupController>(controller =>
                    controller.Init(PurchaseFailureReason.Unknown.FailureTitleKey(), PurchaseFailureReason.Unknown.FailureMessageKey()))
                .ContinueWith(opened => { });
        }
    }
}
