/*
 * Maps a Google Play receipt's store name and transaction id. Its payload arrives as an escaped
 * JSON string and is parsed into the inner json data and signature.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services {
  public class GooglePlayReceipt {
    [JsonProperty("Store")]
    public string Store;

    [JsonProperty("TransactionId")]
    public string TransactionId;

    [JsonProperty("Payload")]
    [JsonConverter(typeof(EscapedJsonConverter))]
    public GooglePlayReceiptPayload Payload;

    public virtual string OrderIdWithoutMerchantId {
      // Removes every "GPA." occurrence, so "GPA.1234" becomes "1234"; a null TransactionId
      // throws.
      get { return TransactionId.Replace("GPA.", string.Empty); }
    }

    public class GooglePlayReceiptPayload {
      [JsonProperty("json")]
      public string Data;

      [JsonProperty("signature")]
      public string Signature;
    }
  }
}
