using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Purchases over the saved PaymentState: a purchase is added as pending when the store
    /// starts it and completed once its rewards are granted, so an interrupted purchase can be
    /// completed later.
    /// </summary>
    public class PaymentStateService
    {
        [Inject] public IScheduler Scheduler { private get; set; }

        public PaymentState State { get; protected set; }

        public void Init(PaymentState state)
        {
            State = state;
        }

        public string LastUsedCurrencyCode
        {
            get { return State.LastUsedCurrencyCode; }
        }

        public void UpdateLastUsedCurrencyCode(string currencyCode)
        {
            State.LastUsedCurrencyCode = currencyCode;
        }

        public void AddPendingPurchase(string productId)
        {
            AddPending(productId, null, null, null);
        }

        public void AddPendingHolidaySalePurchase(string productId, string saleId)
        {
            AddPending(productId, saleId, null, null);
        }

        public void AddPendingLifeCycleSalePurchase(string productId, string packageId, string offerId)
        {
            AddPending(productId, null, packageId, offerId);
        }

        /// <summary>
        /// The most recent pending purchase of the product.
        /// </summary>
        public OptionalResult<PaymentHistoryState> FindPendingPurchase(string productId)
        {
            return OptionalResult.Create(State.History.LastOrDefault(payment => payment.Pending && payment.ProductId == productId));
        }

        public void CompletePurchase(PaymentHistoryState purchase)
        {
            purchase.Pending = false;
            purchase.Time = Scheduler.UtcNow;
        }

        public int TotalPurchases()
        {
            return State.History.Count(payment => !payment.Pending);
        }

        public bool IsFirstPurchase()
        {
            return TotalPurchases() == 0;
        }

        /// <summary>
        /// True once a purchase of that sale has completed.
        /// </summary>
        public bool ContainsSale(string saleId)
        {
            return !string.IsNullOrEmpty(saleId) && State.History.Any(payment => !payment.Pending && payment.SaleId == saleId);
        }

        private void AddPending(string productId, string saleId, string packageId, string offerId)
        {
            State.History.Add(new PaymentHistoryState
            {
                ProductId = productId,
                SaleId = saleId,
                PackageId = packageId,
                OfferId = offerId,
                Pending = true,
                Time = Scheduler.UtcNow
            });
        }
    }
}
