/*
 * Maps Unity IAP purchase failure reasons to localization keys for the title and body of the
 * failure popup. Four reasons have their own keys, and every other reason falls back to the
 * generic keys.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Alsanor.Adv5.Core {
    public static class PurchaseFailureReasonExtension {

        public static string FailureTitleKey(this PurchaseFailureReason reason) {
            // The table is rebuilt on every call. Its entries must match the body table in
            // FailureMessageKey, so that title and body describe the same case.
            Dictionary<PurchaseFailureReason, string> reasonToTitle = new Dictionary<PurchaseFailureReason, string>() {
                    {PurchaseFailureReason.UserCancelled, "popup.purchase_failed.canceled.title"},
                    {PurchaseFailureReason.ProductUnavailable, "popup.purchase_failed.product_unavailable.title"},
                    {PurchaseFailureReason.PurchasingUnavailable, "popup.purchase_failed.iap_disabled.title"},
                    {PurchaseFailureReason.SignatureInvalid, "popup.purchase_failed.validation_failed.title"},
            };
            string title;
            if (reasonToTitle.TryGetValue(reason, out title)) {
                return title;
            }
            // Reasons with no entry, such as Unknown or DuplicateTransaction, get the generic
            // title.
            return "popup.purchase_failed.generic.title";
        }

        public static string FailureMessageKey(this PurchaseFailureReason reason) {
            Dictionary<PurchaseFailureReason, string> reasonToBody = new Dictionary<PurchaseFailureReason, string>() {
                {PurchaseFailureReason.UserCancelled, "popup.purchase_failed.canceled.body"},
                {PurchaseFailureReason.ProductUnavailable, "popup.purchase_failed.product_unavailable.body"},
                {PurchaseFailureReason.PurchasingUnavailable, "popup.purchase_failed.iap_disabled.body"},
                {PurchaseFailureReason.SignatureInvalid, "popup.purchase_failed.validation_failed.body"},
            };
            string body;
            if (reasonToBody.TryGetValue(reason, out body)) {
                return body;
            }
            // The same fallback applies to the body key.
            return "popup.purchase_failed.generic.body";
        }
    }
}
