/*
 * Handles a Facebook payment receipt by unwrapping the nested receipt and saving its currency code
 * in payment state. It then copies the payment details into the tracking data and starts an
 * asynchronous validation coroutine, whose outcome is forwarded to the given callbacks. Unlike the
 * other stores, the receipt itself is not sent for validation; all details travel in trackingDict.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Foundation.Json;
using Alsanor.Services.Payment;
using static Alsanor.Services.SBS;
using Alsanor.Coroutines;
using Alsanor.UnityFramework;
using Logger = NLog.Log;

namespace Alsanor.Adv5.Services
{
    public class FacebookPaymentValidationService : IPaymentValidationService
    {
        readonly Logger Log = Logger.Logger<FacebookPaymentValidationService>();

        [Inject]
        public PaymentStateService PaymentStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }
        
        public FacebookPaymentValidationService()
        {
        }

        public void Validate(string receipt, Dictionary<string, object> trackingDict,
            Action<PaymentValidationResult> onValidationComplete, Action<Exception> onValidationFailed)
        {
            JSONNode jsonNode = JSON.Deserialize(receipt);
            // The outer JSON holds the real receipt as a string under "Payload", so the receipt is
            // parsed twice.
            FacebookReceipt facebookReceipt = JSON.Deserialize<FacebookReceipt>(jsonNode["Payload"].AsString());
            string currencyCode;
            currencyCode = GetCurrencyCode(facebookReceipt);
            // The currency update runs inside GameStateService.Save's callback. An empty code from
            // GetCurrencyCode is passed on unchanged.
            GameStateService.Save(() =>
            {
                PaymentStateService.UpdateLastUsedCurrencyCode(currencyCode);
            });
            trackingDict.SafeAdd("order_id", facebookReceipt.Payment.Id);
            trackingDict.SafeAdd("package", facebookReceipt.ProductId());
            trackingDict.SafeAdd("fx_rate", facebookReceipt.Payment.ForeignExchangeRate);
            trackingDict.SafeAdd("tax_amount", facebookReceipt.Payment.LastAction.TaxAmount);
            trackingDict.SafeAdd("tax_country", facebookReceipt.Payment.TaxCountry);
            trackingDict.SafeAdd("price", facebookReceipt.Payment.LastAction.Amount);
            trackingDict.SafeAdd("price_currency_code", currencyCode);

            Coroutines.Coroutines.Start(PaymentValidation
                .ValidateFacebookReceipt(receipt: string.Empty, 
                    trackingData: trackingDict)
                .OnComplete(result =>
                {
                    onValidationComplete(result);
                })
                .Catch(error =>
                {
                    onValidationFailed(error);
                }));
        }
        
        private string GetCurrencyCode(FacebookReceipt facebookReceipt)
        {
            string currencyCode = string.Empty;
            // If Payment or LastAction is null, the resulting exception is caught, a warning is
            // logged and the empty string is returned.
            try
            {
                currencyCode = facebookReceipt.Payment.LastAction.Currency;
            }
            catch (Exception)
            {
                Log.Warn("Could not find currency code for product: {0}", facebookReceipt.ProductId());
            }
            return currencyCode;
        }
    }
}
