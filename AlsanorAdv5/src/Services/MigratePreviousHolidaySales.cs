/*
 * Copies the sale id of each payment history entry into the holiday sales list of previous sales,
 * skipping null or empty ids and ids already listed, so a repeated sale adds no second entry.
 */
namespace Alsanor.Adv5.Services
{
    public class MigratePreviousHolidaySales : IMigration
    {
        public void Migrate(GameState gameState)
        {
            foreach (PaymentHistoryState payment in gameState.UserState.Payment.History)
            {
                var saleId = payment.SaleId; 
                
                if (string.IsNullOrEmpty(saleId)) continue;

                if (!gameState.UserState.HolidaySalesState.PreviousSales.Contains(saleId))
                {
                    gameState.UserState.HolidaySalesState.PreviousSales.Add(saleId);
                }
            }
            
        }
    }
}
