/*
 * Copies the package id of each payment history entry into the lifecycle sale list of previous
 * packages, skipping null or empty ids and ids already present, so repeated purchases add no
 * second entry.
 */
namespace Alsanor.Adv5.Services
{
    public class MigratePreviousLifecyclePackages : IMigration
    {
        public void Migrate(GameState gameState)
        {
            foreach (PaymentHistoryState payment in gameState.UserState.Payment.History)
            {
                string packageId = payment.PackageId;
                if (string.IsNullOrEmpty(packageId)) continue;

                if (!gameState.UserState.LifeCycleSaleState.PreviousPackages.Contains(packageId))
                {
                    gameState.UserState.LifeCycleSaleState.PreviousPackages.Add(packageId);
                }
            }
        }
    }
}
