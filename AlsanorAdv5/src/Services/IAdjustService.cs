/*
 * Adjust wrapper: setup, an Amazon ad id, an order id, named events, and purchases with amount and
 * currency code.
 */
namespace Alsanor.Adv5.Services
{
    public interface IAdjustService
    {
        void Init();

        string AmazonAdId();

        void SetOrderId(string orderId);

        void Track(string name);

        void TrackPurchase(double amount, string currencyCode);
    }
}
