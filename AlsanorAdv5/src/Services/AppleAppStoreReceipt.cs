/*
 * Holds an App Store receipt's transaction id and base64 payload, bound to their JSON keys.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services {
  public class AppleAppStoreReceipt {
    [JsonProperty("TransactionID")]
    public string TransactionId;

    [JsonProperty("Payload")]
    public string ReceiptInBase64;
  }
}
