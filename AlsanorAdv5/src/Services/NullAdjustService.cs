/*
 * IAdjustService that sends nothing. Each call only writes its arguments to the debug log, and
 * AmazonAdId returns a fixed string.
 */
namespace Alsanor.Adv5.Services
{
    public class NullAdjustService : IAdjustService
    {
        readonly NLog.Log Log = NLog.Log.Logger<NullAdjustService>();

        public void Init()
        {
            Log.Debug("init");
        }

        public string AmazonAdId()
        {
            return "00000000-0000-0000-0000-00000000000";
        }

        public void SetOrderId(string orderId)
        {
            Log.Debug("set order id: {0}", orderId);
        }

        public void Track(string name)
        {
            Log.Debug("track {0}", name);
        }

        /// <summary>
        /// The log line names the Purchase event key, then the amount and the currency code.
        /// </summary>
        public void TrackPurchase(double amount, string currencyCode) {
            Log.Debug("send purchase event: {0}, currency: {1} {2}", AdjustEventConstants.Purchase, amount, currencyCode);
        }
    }
}
