using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A pickup is used up: it leaves its inventory slot. A component that is no pickup (null)
    /// consumes nothing.
    /// </summary>
    public class ConsumePickupCommand : ICommand
    {
        readonly PickupComponent pickup;

        [Inject]
        public SlotsController SlotsController { private get; set; }

        public ConsumePickupCommand(PickupComponent pickup)
        {
            this.pickup = pickup;
        }

        public void Execute()
        {
            if (pickup != null)
            {
                SlotsController.Consume(pickup);
            }
        }
    }
}
