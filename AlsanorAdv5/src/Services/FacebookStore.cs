/*
 * Implements Unity IAP's IStore on top of the Facebook canvas pay dialog and the payment host
 * requests from LandingPageStoreRequestFactory. Retrieving products fetches the configs, reports
 * them to the store callback and then fetches pending purchases. Pending receipts are reported as
 * successes one at a time, and each finished transaction is consumed on the server before the next
 * receipt is reported. A purchase opens the pay dialog, and a completed result is confirmed by a
 * server POST before success is reported. The product in progress is held in currentProduct, which
 * the confirmation and failure paths clear, and all network work runs as coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Alsanor.Adv5.Core;
using Alsanor.Core.Network;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using NLog;
using static Alsanor.Services.SBS;
using Coroutines = Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.Services
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class FacebookStore : IStore
    {
        private readonly Log Log = Log.Logger<FacebookStore>();

        [Inject]
        public PaymentStateService PaymentStateService { private get; set; }

        private const string FallbackCurrencyCode = "USD";

        private IStoreCallback storeCallback;

        /// <summary>
        /// Holds receipts from the last pending-purchase fetch; they are pushed in reply order and
        /// popped, so the last receipt in the reply is reported first.
        /// </summary>
        private Stack<FacebookReceipt> pendingPurchases = new Stack<FacebookReceipt>();

        /// <summary>
        /// Holds the product the open pay dialog is for; failure paths read its id, and
        /// CreateFailureDescription throws when it is empty.
        /// </summary>
        private OptionalResult<ProductDefinition> currentProduct = OptionalResult<ProductDefinition>.None;

        // productId is the key for the Dictionary
        private Dictionary<string, LandingPageProductConfigResponse.FacebookProductConfig> allProducts =
            new Dictionary<string, LandingPageProductConfigResponse.FacebookProductConfig>();

        /// <summary>
        /// Must run before products are retrieved, because every result is reported through the
        /// stored callback.
        /// </summary>
        public void Initialize(IStoreCallback callback)
        {
            storeCallback = callback;
            Log.Debug("Initialize");
        }

        /// <summary>
        /// The requested definitions are not used; the product list comes entirely from the server.
        /// </summary>
        public void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
        {
            Log.Debug("RetrieveProducts");
            FetchProducts();
        }

        /// <summary>
        /// Only ids present in the last fetched config open the dialog; an unknown id returns
        /// without calling storeCallback.
        /// </summary>
        public void Purchase(ProductDefinition product, string developerPayload)
        {
            Log.Debug("Purchase");
            if (allProducts.ContainsKey(product.id)) {
                currentProduct = OptionalResult.Some(product);
                var productConfig = allProducts[product.id];
                // Quantity is fixed at one, the product is named to Facebook by its Open Graph
                // URL, and OnProductPurchased receives the result.
                FB.Canvas.Pay(
                    product: productConfig.OpenGraphUrl,
                    action: "purchaseitem",
                    quantity: 1,
                    callback: OnProductPurchased);
            }
        }

        private void FetchProducts()
        {
            Log.Debug("FetchProducts");
            var request = LandingPageStoreRequestFactory.FetchProductsRequest();
            // The inner continuation turns the response into an optional config. The outer one
            // runs only when a value is present, reporting products before it fetches pending
            // purchases. A failed fetch therefore only logs a warning and reports nothing to the
            // callback.
            Coroutines.ContinueWith(
                Coroutines.ContinueWith(
                    Networking.Send(request),
                    response => ParseFacebookProductConfigResponse(response)),
                optional => {
                    if (optional.HasValue) {
                        OnProductsReceived(optional.Value);
                        FetchPendingPurchases();
                    }
                }
            ).StartAndCatch();
        }

        /// <summary>
        /// transactionId is the consume token given with OnPurchaseSucceeded. The continuation does
        /// not inspect the consume response, so the next pending receipt is reported once the
        /// request completes.
        /// </summary>
        public void FinishTransaction(ProductDefinition product, string transactionId)
        {
            Log.Debug("Finish transaction: {0}", transactionId);
            var request = LandingPageStoreRequestFactory.ConsumePayment(transactionId);
            Coroutines.ContinueWith(
                Networking.Send(request),
                () => FinishPendingPurchases()
            ).StartAndCatch();
        }

        private void FetchPendingPurchases()
        {
            var request = LandingPageStoreRequestFactory.FetchPurchasesRequest();
            Coroutines.ContinueWith(
                Networking.Send(request),
                response => OnPendingPurchasesReceived(response)
            ).StartAndCatch();
        }

        /// <summary>
        /// Replaces the stack instead of appending, which discards receipts still queued from an
        /// earlier fetch. It then reports the first receipt, and the rest follow as each is
        /// finished.
        /// </summary>
        private void OnPendingPurchasesReceived(SbsResponse response)
        {
            Log.Debug("OnPendingPurchasesReceived");
            if (!response.HasError()) {
                Log.Debug("GET /user/purchases response: {0}", response.BodyString);
                pendingPurchases = new Stack<FacebookReceipt>();
                var facebookResponse = JSON.Deserialize<LandingPageProductPendingPurchaseResponse>(response.BodyString);

                var receipts = facebookResponse.PendingPurchases;
                foreach (var receipt in receipts) {
                    pendingPurchases.Push(receipt);
                }
                FinishPendingPurchases();
            } else {
                Log.Warn("error fetching /user/purchases");
            }
        }

        /// <summary>
        /// An empty Error means the dialog returned a result, and its status decides the path. Any
        /// status other than completed or initiated falls through with no callback and leaves
        /// currentProduct set.
        /// </summary>
        private void OnProductPurchased(IPayResult result)
        {
            Log.Debug("OnProductPurchased, result: {0}", JSON.Deserialize(result.RawResult));

            if (System.String.IsNullOrEmpty(result.Error)) {

                Log.Debug("Purchase success");
                var facebookResponse = JSON.Deserialize<FacebookProductPurchasedResponse>(result.RawResult);

                var status = facebookResponse.Content.Status;
                switch (status) {
                    case "completed":
                        ConfirmPurchase(result, facebookResponse);
                        break;
                    // Reported as ExistingPurchasePending with an empty message.
                    case "initiated":
                        var failureDescription = new PurchaseFailureDescription(currentProduct.Value.id, PurchaseFailureReason.ExistingPurchasePending, System.String.Empty);
                        currentProduct = OptionalResult<ProductDefinition>.None;
                        storeCallback.OnPurchaseFailed(failureDescription);
                        break;
                }
            } else {
                Log.Debug("Payment {0}, error code: {1} - error: {2}", currentProduct.Value.id, result.ErrorCode, result.Error);
                // Error code mapping happens here while currentProduct is still set, because
                // CreateFailureDescription needs its id.
                var failureDescription = CreateFailureDescription(result);
                currentProduct = OptionalResult<ProductDefinition>.None;
                storeCallback.OnPurchaseFailed(failureDescription);
            }
        }

        /// <summary>
        /// Sends the dialog's signed request to the server, which answers with the receipt that
        /// OnConfirmPurchase reports.
        /// </summary>
        private void ConfirmPurchase(
           IPayResult result,
           FacebookProductPurchasedResponse facebookResponse)
        {
            var signedRequest = facebookResponse.Content.SignedRequest;
            var request = LandingPageStoreRequestFactory.ConfirmPurchaseRequest(signedRequest);
            Coroutines.ContinueWith(
                Networking.Send(request),
                response => OnConfirmPurchase(result, response))
            .StartAndCatch();
        }

        /// <summary>
        /// Replaces the whole product table, so an id missing from the latest reply can no longer
        /// be purchased; each config becomes one consumable description.
        /// </summary>
        private void OnProductsReceived(LandingPageProductConfigResponse response)
        {
            allProducts = response.Configs;
            var productDescriptions = new List<ProductDescription>();
            foreach (var kv in response.Configs) {
                var config = kv.Value;
                var productDescription = CreateProductDescription(config);
                productDescriptions.Add(productDescription);
            }
            storeCallback.OnProductsRetrieved(productDescriptions);
        }

        private void OnConfirmPurchase(IPayResult result, SbsResponse response)
        {
            Log.Debug("POST /user/purchases response: {0}", response.BodyString);

            // Only status 200 counts as confirmed, and the reported product id comes from the
            // receipt's item URL, not from currentProduct. On any other status the message is the
            // dialog's Error, which is null or empty here because this path starts from the
            // no-error branch.
            if (response.StatusCode == System.Net.HttpStatusCode.OK) {
                var facebookResponse = JSON.Deserialize<LandingPageProductPurchaseConfirmedResponse>(response.BodyString);
                var receipt = JSON.Serialize(facebookResponse.Receipt);

                currentProduct = OptionalResult<ProductDefinition>.None;
                storeCallback.OnPurchaseSucceeded(facebookResponse.Receipt.ProductId(), receipt, facebookResponse.Receipt.ConsumeToken);
            } else {
                var failureDescription = new PurchaseFailureDescription(currentProduct.Value.id, PurchaseFailureReason.Unknown, result.Error);
                currentProduct = OptionalResult<ProductDefinition>.None;
                storeCallback.OnPurchaseFailed(failureDescription);
            }
        }

        /// <summary>
        /// Reports at most one receipt per call, and a later FinishTransaction call triggers the
        /// next, so the queue drains one consume at a time; an empty stack does nothing.
        /// </summary>
        private void FinishPendingPurchases()
        {
            Log.Debug("FinishPendingPurchases");
            if (pendingPurchases.Count > 0) {
                var receipt = pendingPurchases.Pop();

                var serializedReceipts = JSON.Serialize(receipt);
                storeCallback.OnPurchaseSucceeded(receipt.ProductId(), serializedReceipts, receipt.ConsumeToken);
            }
        }

        /// <summary>
        /// Any error response becomes None, so the caller neither reports products nor fetches
        /// pending purchases.
        /// </summary>
        private OptionalResult<LandingPageProductConfigResponse> ParseFacebookProductConfigResponse(SbsResponse response)
        {
            if (!response.HasError()) {
                Log.Debug("GET /user/products response: {0}", response.BodyString);
                var products = JSON.Deserialize<LandingPageProductConfigResponse>(response.BodyString);
                return OptionalResult.Create(products);
            }
            Log.Warn("error fetching /user/products");
            return OptionalResult<LandingPageProductConfigResponse>.None;
        }

        /// <summary>
        /// GetCurrencyCode checks presence only for its first two choices, so Prices[currencyCode]
        /// throws KeyNotFoundException when USD is returned but the product has no USD price. The
        /// title and description are left empty.
        /// </summary>
        private ProductDescription CreateProductDescription(LandingPageProductConfigResponse.FacebookProductConfig config)
        {
            var currencyCode = GetCurrencyCode(config);
            var price = config.Prices[currencyCode];
            var localizedPriceString = price.GetLocalisedPrice(currencyCode);
            var metadata = new ProductMetadata(
                localizedPriceString,
                String.Empty,
                String.Empty,
                currencyCode,
                price
            );
            var description = new ProductDescription(
                id: config.ProductId,
                metadata: metadata
            );
            description.type = ProductType.Consumable;
            return description;
        }

        /// <summary>
        /// Tries the last used currency first, then the landing page user setting, each only when
        /// it is non-empty and priced for this product, and otherwise returns USD unchecked. For
        /// example, last used EUR, setting GBP and prices {USD, GBP} give GBP.
        /// </summary>
        private string GetCurrencyCode(LandingPageProductConfigResponse.FacebookProductConfig config)
        {
            var lastUsed = PaymentStateService.LastUsedCurrencyCode;
            if (!lastUsed.IsNullOrEmpty() && config.Prices.ContainsKey(lastUsed)) {
                return lastUsed;
            }
            var userSetting = LandingPageUtil.LandingPageConfig().UserCurrency;
            if (!userSetting.IsNullOrEmpty() && config.Prices.ContainsKey(userSetting)) {
                return userSetting;
            }
            return FallbackCurrencyCode;
        }

        private PurchaseFailureDescription CreateFailureDescription(IPayResult result)
        {
            var failureReason = PurchaseFailureReason.Unknown;

            // The listed codes map to PaymentDeclined or UserCancelled; any other code stays
            // Unknown.
            switch (result.ErrorCode) {
                case 1353001:
                case 1353008:
                case 1353014:
                case 1353048:
                    failureReason = PurchaseFailureReason.PaymentDeclined;
                    break;
                case 1383010:
                    failureReason = PurchaseFailureReason.UserCancelled;
                    break;
            }

            // The product check runs after the mapping, so a missing current product throws
            // whatever the error code is.
            if (currentProduct.HasNothing) {
                throw new Exception("Trying to fail a purchase without given a valid product id");
            }
            return new PurchaseFailureDescription(
                productId: currentProduct.Value.id,
                reason: failureReason,
                message: result.Error
            );
        }
    }
}
