using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// Reserves an inventory slot for a pickup, shown as its silhouette until it is collected.
    /// </summary>
    public class DisplaySlotCommand : ICommand
    {
        readonly InteractableComponent interactable;

        [Inject]
        public SlotsController SlotsController { private get; set; }

        public DisplaySlotCommand(InteractableComponent interactable)
        {
            this.interactable = interactable;
        }

        public void Execute()
        {
            var pickup = interactable as PickupComponent;
            if (pickup != null)
            {
                SlotsController.Display(pickup);
            }
        }
    }
}
