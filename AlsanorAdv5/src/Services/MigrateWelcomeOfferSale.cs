/*
 * Sets the sale id "sale.welcome" on every payment history entry with product id
 * "sale.welcome.tier5", overwriting any sale id it had; other payments are untouched.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MigrateWelcomeOfferSale : IMigration
    {
        private const string WelcomeOfferProductId = "sale.welcome.tier5";
        private const string WelcomeOfferSaleId = "sale.welcome";

        public void Migrate(GameState gameState)
        {
            foreach (PaymentHistoryState payment in gameState.UserState.Payment.History)
            {
                if (payment.ProductId == WelcomeOfferProductId)
                {
                    payment.SaleId = WelcomeOfferSaleId;
                }
            }
        }
    }
}
