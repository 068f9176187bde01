/*
 * Builds the signed HTTPS requests a Facebook-canvas store sends to the payment host, and defines
 * the JSON shapes of the replies. Each factory method reads the landing page config for the host
 * and attaches the current user context, so both must be available before any request is built.
 * Products come back as a map of configs. Purchases come back as receipts that carry payment data
 * and a consume token. An extension method recovers a receipt's product id from the URL of its
 * first item.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public static class LandingPageStoreRequestFactory
    {
        /// <summary>
        /// GET /user/products; FacebookStore deserializes the reply body into
        /// LandingPageProductConfigResponse.
        /// </summary>
        public static Alsanor.Core.Network.SbsRequest FetchProductsRequest()
        {
            var landingPageConfig = LandingPageUtil.LandingPageConfig();
            return new Alsanor.Core.Network.SbsRequest {
                Method = Alsanor.Core.Network.HttpMethod.GET,
                Host = landingPageConfig.FacebookPaymentHost,
                Protocol = "https",
                Path = "/user/products",
                UseSignature = true,
                UserContext = Alsanor.Services.SBS.Authentication.GetUserContext()
            };
        }

        /// <summary>
        /// POST to /user/purchases whose body is a one-key JSON object holding only the signed
        /// request taken from the pay dialog's result; the reply is read as
        /// LandingPageProductPurchaseConfirmedResponse.
        /// </summary>
        public static Alsanor.Core.Network.SbsRequest ConfirmPurchaseRequest(string signedRequest)
        {
            var landingPageConfig = LandingPageUtil.LandingPageConfig();
            var requestBodyDictionary = new Dictionary<string, string>{
                {"signed_request", signedRequest}
            };
            return new Alsanor.Core.Network.SbsRequest {
                Method = Alsanor.Core.Network.HttpMethod.POST,
                Host = landingPageConfig.FacebookPaymentHost,
                Protocol = "https",
                Path = "/user/purchases",
                UseSignature = true,
                UserContext = Alsanor.Services.SBS.Authentication.GetUserContext(),
                SendAsBytes = true,
                Body = Alsanor.Foundation.Json.JSON.Serialize(requestBodyDictionary)
            };
        }

        /// <summary>
        /// Same path as the confirmation request but as a GET with no body; the reply is read as
        /// LandingPageProductPendingPurchaseResponse.
        /// </summary>
        public static Alsanor.Core.Network.SbsRequest FetchPurchasesRequest()
        {
            var landingPageConfig = LandingPageUtil.LandingPageConfig();
            return new Alsanor.Core.Network.SbsRequest {
                Method = Alsanor.Core.Network.HttpMethod.GET,
                Host = landingPageConfig.FacebookPaymentHost,
                Protocol = "https",
                Path = "/user/purchases",
                UseSignature = true,
                UserContext = Alsanor.Services.SBS.Authentication.GetUserContext()
            };
        }

        /// <summary>
        /// The consume token is inserted into the path without escaping, e.g. token abc gives
        /// /user/purchases/abc/consume; the body is an empty JSON object.
        /// </summary>
        public static Alsanor.Core.Network.SbsRequest ConsumePayment(string consumeToken)
        {
            var landingPageConfig = LandingPageUtil.LandingPageConfig();
            var path = String.Format("/user/purchases/{0}/consume", consumeToken);

            return new Alsanor.Core.Network.SbsRequest {
                Method = Alsanor.Core.Network.HttpMethod.POST,
                Host = landingPageConfig.FacebookPaymentHost,
                Protocol = "https",
                Path = path,
                UseSignature = true,
                SendAsBytes = true,
                UserContext = Alsanor.Services.SBS.Authentication.GetUserContext(),
                Body = "{}"
            };
        }
    }

    /// <summary>
    /// Configs maps a key to each product's config, and FacebookStore keeps this map as its product
    /// table, looking purchases up by product id.
    /// </summary>
    public class LandingPageProductConfigResponse
    {
        [JsonProperty("data")]
        public Dictionary<string, FacebookProductConfig> Configs = new Dictionary<string, FacebookProductConfig>();

        public class FacebookProductConfig
        {
            [JsonProperty("product_id")]
            public string ProductId;
            [JsonProperty("og_url")]
            public string OpenGraphUrl;
            /// <summary>
            /// Maps currency code to price; FacebookStore indexes it with the code chosen by
            /// GetCurrencyCode.
            /// </summary>
            [JsonProperty("prices")]
            public Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        }
    }

    public class LandingPageProductPurchaseConfirmedResponse
    {
        [JsonProperty("data")]
        public FacebookReceipt Receipt = new FacebookReceipt();
    }

    /// <summary>
    /// Raw result of the Facebook pay dialog; FacebookStore acts only on the Status values
    /// completed and initiated.
    /// </summary>
    public class FacebookProductPurchasedResponse
    {
        [JsonProperty("response")]
        public Data Content = new Data();

        public class Data
        {
            [JsonProperty("status")]
            public string Status;
            [JsonProperty("signed_request")]
            public string SignedRequest;
        }
    }

    public class LandingPageProductPendingPurchaseResponse
    {
        /// <summary>
        /// Starts as an empty array, so a reply deserialized with no entries yields no pending
        /// purchases.
        /// </summary>
        [JsonProperty("data")]
        public FacebookReceipt[] PendingPurchases = new FacebookReceipt[]{};
    }

    /// <summary>
    /// FacebookStore serializes the whole receipt as the receipt string it reports to Unity IAP and
    /// passes ConsumeToken as the transaction id, which FinishTransaction later places in the
    /// consume path.
    /// </summary>
    public class FacebookReceipt
    {
        [JsonProperty("payment")]
        public PaymentData Payment;
        [JsonProperty("consume_token")]
        public string ConsumeToken;

        public class PaymentData
        {
            [JsonProperty("id")]
            public string Id;
            [JsonProperty("last_action")]
            public ActionData LastAction;
            [JsonProperty("payout_foreign_exchange_rate")]
            public float ForeignExchangeRate;
            [JsonProperty("tax_country")]
            public string TaxCountry;
            [JsonProperty("items")]
            public ItemsData[] Items = new ItemsData[]{};

            public class ItemsData
            {
                [JsonProperty("product")]
                public string ProductUrl;
            }
        }

        public class ActionData
        {
            [JsonProperty("currency")]
            public string Currency;
            /// <summary>
            /// Amount and TaxAmount are kept as strings exactly as sent.
            /// </summary>
            [JsonProperty("amount")]
            public string Amount;
            [JsonProperty("tax_amount")]
            public string TaxAmount;
        }
    }

    public static class FacebookReceiptExtensions
    {
        /// <summary>
        /// Takes the text after the last slash in the first item's product URL, e.g. a/b/gems_100
        /// gives gems_100; a URL with no slash is returned whole, because LastIndexOf gives -1 and
        /// the start becomes 0. Items[0] is read without a check, so a receipt with no payment or
        /// no items throws.
        /// </summary>
        public static string ProductId(this FacebookReceipt receipt)
        {
            var productUrl = receipt.Payment.Items[0].ProductUrl;
            var startIdIndex = productUrl.LastIndexOf("/", StringComparison.Ordinal) + 1;
            var idLength = productUrl.Length - startIdIndex;
            return productUrl.Substring(startIdIndex, idLength);
        }
    }
}
