// Stands in for the SBS payment SDK's PaymentValidation (Alsanor.Services.Payment): each receipt goes to the stand-in
// validation server (SbsServer.ValidateReceipt), which answers "not valid" unless a test sets it valid.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using SbsStandIn;

namespace Alsanor.Services.Payment
{
    public static class PaymentValidation
    {
        public static IEnumerator<PaymentValidationResult> ValidateAppStoreReceipt(string receipt, Dictionary<string, object> trackingData, string transactionId, string bundleId)
        {
            return Validate("appstore", new JsonObject { ["receipt"] = receipt, ["transaction_id"] = transactionId, ["bundle_id"] = bundleId }, trackingData);
        }

        public static IEnumerator<PaymentValidationResult> ValidateGooglePlayReceipt(string data, string signature, Dictionary<string, object> trackingData)
        {
            return Validate("googleplay", new JsonObject { ["data"] = data, ["signature"] = signature }, trackingData);
        }

        public static IEnumerator<PaymentValidationResult> ValidateFacebookReceipt(string receipt, Dictionary<string, object> trackingData)
        {
            return Validate("facebook", new JsonObject { ["receipt"] = receipt }, trackingData);
        }

        private static IEnumerator<PaymentValidationResult> Validate(string store, JsonObject request, Dictionary<string, object> trackingData)
        {
            request["tracking"] = JsonSerializer.SerializeToNode(trackingData ?? new Dictionary<string, object>());
            yield return SbsServer.ValidateReceipt(store, request) ? PaymentValidationResult.Success : PaymentValidationResult.Invalid;
        }
    }
}
