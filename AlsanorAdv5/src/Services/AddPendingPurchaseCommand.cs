/*
 * Records a product purchase as pending in the injected payment state service, picking the
 * holiday-sale, life-cycle-sale or plain recording call from which identifiers the chosen
 * constructor stored. PaymentStateService must be injected before Execute runs.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services {
    public class AddPendingPurchaseCommand : ICommand {
        private readonly StoreProduct product;
        private readonly string saleId;
        private readonly string packageId;
        private readonly string offerId;

        public AddPendingPurchaseCommand(StoreProduct product) {
            this.product = product;
        }

        public AddPendingPurchaseCommand(StoreProduct product, string saleId) {
            this.product = product;
            this.saleId = saleId;
        }
        
        public AddPendingPurchaseCommand(StoreProduct product, string packageId, string offerId) {
            this.product = product;
            this.packageId = packageId;
            this.offerId = offerId;
        }

        /// <summary>
        /// Callers can only set this; Execute is the only reader.
        /// </summary>
        [Inject]
        public PaymentStateService PaymentStateService { private get; set; }

        public void Execute() {
            var productId = product.Config.Id;
            // A sale id takes priority over package and offer ids. The life-cycle branch needs
            // both of those non-empty, so with only packageId set the purchase is recorded as
            // plain.
            if (!string.IsNullOrEmpty(saleId)) {
                PaymentStateService.AddPendingHolidaySalePurchase(productId: productId, saleId: saleId);
            } else if (!string.IsNullOrEmpty(packageId) && !string.IsNullOrEmpty(offerId)) {
                PaymentStateService.AddPendingLifeCycleSalePurchase(
                    productId: productId, packageId: packageId, offerId: offerId
                );
            } else {
                PaymentStateService.AddPendingPurchase(productId: productId);
            }
        }
    }
}
