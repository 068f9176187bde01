/*
 * Handles an Amazon purchase receipt by parsing it, adding its order id to the tracking data,
 * passing its transaction id to Adjust and emitting a "pay" tracking event. It then reports
 * success at once, with no remote check. Validate calls onValidationComplete synchronously with
 * PaymentValidationResult.Success and never calls onValidationFailed. A parse error therefore
 * reaches the caller as a thrown exception rather than through the callback.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Payment;
using static Alsanor.Services.SBS;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class AmazonPaymentValidationService : IPaymentValidationService
    {
        private readonly NLog.Log Log = NLog.Log.Logger<AmazonPaymentValidationService>();

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public IAdjustService AdjustService { private get; set; }

        public AmazonPaymentValidationService()
        {
        }

        public void Validate(string receipt, Dictionary<string, object> trackingDict,
            Action<PaymentValidationResult> onValidationComplete, Action<Exception> onValidationFailed) {
            Log.Debug("Receipt: {0}", receipt);

            var amazonReceipt = JSON.Deserialize<AmazonReceipt>(receipt);

            // Dictionary.Add throws if the caller has already put an "order_id" key in
            // trackingDict.
            trackingDict.Add("order_id", amazonReceipt.OrderIdWithoutMerchantId);
            Log.Debug("Data: {0}", amazonReceipt.Payload.Data);
            Log.Debug("Signature: {0}", amazonReceipt.Payload.Signature);

            AdjustService.SetOrderId(amazonReceipt.TransactionId);

            // Tracking runs before success is reported, so the "pay" event already carries
            // order_id and the renamed price fields.
            TrackPurchase(trackingDict);

            onValidationComplete(PaymentValidationResult.Success);
        }

        private void TrackPurchase(Dictionary<string, object> trackingDict) {
            // Convert 'price' to 'amount' and 'price_currency_code' to 'currency' for backward compatibility with
            // Single Game Metrics tracking.
            object price;
            // Example: {price: 4.99, price_currency_code: "EUR"} becomes {price: 4.99, amount:
            // 4.99, currency: "EUR"}. The price key is kept, while the currency key is renamed.
            if (trackingDict.TryGetValue("price", out price)) {
                trackingDict["amount"] = price;
            }

            object currency;
            if (trackingDict.TryGetValue("price_currency_code", out currency)) {
                trackingDict["currency"] = currency;
                trackingDict.Remove("price_currency_code");
            }

            TrackingService.Track("pay", trackingDict);
        }
    }
}
