/*
 * Parses like a Google Play receipt but returns the transaction id unchanged as its order id.
 */
namespace Alsanor.Adv5.Services {
  public class AmazonReceipt : GooglePlayReceipt {
    public override string OrderIdWithoutMerchantId {
      get { return TransactionId; }
    }
  }
}
