// Stands in for the web store's payment backend (/user/products, /user/purchases): products come from a file that
// tests or tools fill (store/products.json, the {"data": {...}} body the game reads); a purchase is confirmed only
// when SbsServer.WebStorePurchasesPaid is set, and is then pending for the user until consumed.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    public static class SbsWebStore
    {
        private const string ProductsFile = "store/products.json";

        /// <summary>Adds or replaces a product offered by the store (prices by currency code).</summary>
        public static void AddProduct(string productId, string openGraphUrl, decimal price, string currency)
        {
            lock (SbsServer.Lock)
            {
                var products = Store.Read(ProductsFile);
                var data = products["data"] as JsonObject ?? new JsonObject();
                products["data"] = data;
                data[productId] = new JsonObject { ["product_id"] = productId, ["og_url"] = openGraphUrl, ["prices"] = new JsonObject { [currency] = price } };
                Store.Write(ProductsFile, products);
            }
        }

        internal static SbsServerResponse Route(SbsCall call)
        {
            var purchasesFile = Store.UserFile("store/purchases", call.UserId);
            if (call.Is("GET", "user", "products"))
            {
                var products = Store.Read(ProductsFile);
                if (products["data"] == null) products["data"] = new JsonObject();
                return SbsServerResponse.Of(HttpStatusCode.OK, products);
            }
            var purchases = Store.ReadOrNull(purchasesFile) as JsonArray ?? new JsonArray();
            if (call.Is("GET", "user", "purchases"))
            {
                var pending = purchases.Where(p => !(bool)p["consumed"]).Select(p => p["receipt"].DeepClone()).ToArray();
                return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject { ["data"] = new JsonArray(pending) });
            }
            if (call.Is("POST", "user", "purchases"))
            {
                if (!SbsServer.WebStorePurchasesPaid) return SbsServerResponse.Of(HttpStatusCode.PaymentRequired, new JsonObject { ["error"] = "not paid" });
                var payment = DecodeSignedRequest((string)call.Json()["signed_request"]);
                if (payment == null) return SbsServerResponse.Of(HttpStatusCode.BadRequest);
                var receipt = new JsonObject
                {
                    ["payment"] = new JsonObject
                    {
                        ["id"] = (string)payment["payment_id"] ?? Guid.NewGuid().ToString("N"),
                        ["last_action"] = new JsonObject { ["currency"] = (string)payment["currency"], ["amount"] = (string)payment["amount"], ["tax_amount"] = "0" },
                        ["payout_foreign_exchange_rate"] = 1,
                        ["tax_country"] = (string)payment["country"],
                        ["items"] = new JsonArray(new JsonObject { ["product"] = (string)payment["product"] })
                    },
                    ["consume_token"] = Guid.NewGuid().ToString("N")
                };
                purchases.Add(new JsonObject { ["receipt"] = receipt.DeepClone(), ["consumed"] = false });
                Store.Write(purchasesFile, purchases);
                return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject { ["data"] = receipt });
            }
            if (call.Is("POST", "user", "purchases", "*", "consume"))
            {
                var purchase = purchases.FirstOrDefault(p => (string)p["receipt"]["consume_token"] == call.Parts[2] && !(bool)p["consumed"]);
                if (purchase == null) return SbsServerResponse.Of(HttpStatusCode.NotFound);
                purchase["consumed"] = true;
                Store.Write(purchasesFile, purchases);
                return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject());
            }
            return null;
        }

        /// <summary>A signed request is "signature.payload", the payload base64url JSON naming the payment and product.</summary>
        private static JsonNode DecodeSignedRequest(string signedRequest)
        {
            if (string.IsNullOrEmpty(signedRequest)) return null;
            var dot = signedRequest.IndexOf('.');
            var payload = (dot < 0 ? signedRequest : signedRequest.Substring(dot + 1)).Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            try
            {
                return JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            }
            catch (Exception e) when (e is FormatException || e is System.Text.Json.JsonException)
            {
                return null;
            }
        }
    }
}
