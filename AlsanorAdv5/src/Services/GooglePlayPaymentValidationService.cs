/*
 * Parses a Google Play receipt, adds its order id to the tracking data and passes its transaction
 * id to Adjust. It then starts an asynchronous coroutine that validates the signed payload data
 * and signature. Validate returns immediately, and the coroutine's result or error goes unchanged
 * to onValidationComplete or onValidationFailed.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Payment;
using static Alsanor.Services.SBS;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class GooglePlayPaymentValidationService : IPaymentValidationService
    {
        readonly Log Log = Log.Logger<GooglePlayPaymentValidationService>();
        
        [Inject]
        public IAdjustService AdjustService { private get; set; }

        public GooglePlayPaymentValidationService()
        {
        }

        public void Validate(string receipt, Dictionary<string, object> trackingDict, Action<PaymentValidationResult> onValidationComplete, Action<Exception> onValidationFailed)
        {
            Log.Debug("Receipt: {0}", receipt);

            GooglePlayReceipt googlePlayReceipt = JSON.Deserialize<GooglePlayReceipt>(receipt);

            // The tracked order_id is the order id without the merchant id, while Adjust receives
            // the separate transaction id. Add throws if "order_id" already exists.
            trackingDict.Add("order_id", googlePlayReceipt.OrderIdWithoutMerchantId);
            Log.Debug("Data: {0}", googlePlayReceipt.Payload.Data);
            Log.Debug("Signature: {0}", googlePlayReceipt.Payload.Signature);

            AdjustService.SetOrderId(googlePlayReceipt.TransactionId);
            
            Coroutines.Coroutines.Start(PaymentValidation.ValidateGooglePlayReceipt(
                    googlePlayReceipt.Payload.Data, googlePlayReceipt.Payload.Signature, trackingDict)
                .OnComplete(result =>
                {
                    onValidationComplete(result);
                })
                .Catch(error =>
                {
                    onValidationFailed(error);
                }));
        }

    }
}
