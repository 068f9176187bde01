/*
 * Parses an App Store receipt, adds its transaction id to the tracking data and passes it to
 * Adjust. It then starts an asynchronous validation coroutine with the base64 receipt, the
 * transaction id and the app's bundle identifier. Validate returns before validation finishes. The
 * coroutine's result or error is forwarded unchanged to onValidationComplete or
 * onValidationFailed.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Payment;
using static Alsanor.Services.SBS;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class AppleAppStorePaymentValidationService : IPaymentValidationService
    {
        private readonly NLog.Log Log = NLog.Log.Logger<AppleAppStorePaymentValidationService>();
        [Inject]
        public IAdjustService AdjustService { private get; set; }

        public AppleAppStorePaymentValidationService()
        {
        }

        public void Validate(string receipt, Dictionary<string, object> trackingDict, Action<PaymentValidationResult> onValidationComplete, Action<Exception> onValidationFailed)
        {
            Log.Debug("Receipt: {0}", receipt);

            AppleAppStoreReceipt appleAppStoreReceipt = JSON.Deserialize<AppleAppStoreReceipt>(receipt);

            // Dictionary.Add throws if trackingDict already holds "order_id". The key must be set
            // here because the same dictionary is later handed to the validation call.
            trackingDict.Add("order_id", appleAppStoreReceipt.TransactionId);
            Log.Debug("Data: {0}", appleAppStoreReceipt.ReceiptInBase64);
            Log.Debug("Transaction id: {0}", appleAppStoreReceipt.TransactionId);
            AdjustService.SetOrderId(appleAppStoreReceipt.TransactionId);
            
            // Only the base64 receipt field is sent for validation, not the raw JSON string.
            Coroutines.Coroutines.Start(PaymentValidation
                .ValidateAppStoreReceipt(receipt: appleAppStoreReceipt.ReceiptInBase64, 
                    trackingData: trackingDict, 
                    transactionId: appleAppStoreReceipt.TransactionId, 
                    bundleId: UnityEngine.Application.identifier)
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
