/*
 * Storage slot that also shows its bow image whenever the displayed amount is above zero.
 */
namespace Alsanor.Adv5.Island
{
    public class StorageInboxSlotController : StorageSlotController
    {
        protected override void DisplayAmount(int displayedAmount, bool animate)
        {
            base.DisplayAmount(displayedAmount, animate);
            View.BowImage.SetActive(displayedAmount > 0);
        }
    }
}
