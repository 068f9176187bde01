using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// Puts an item of the graph in the picture and makes its step live, so it takes taps; an
    /// item marked for hints may now be pointed at by the hint button.
    /// </summary>
    public class DisplayCommand : ICommand
    {
        readonly InteractableComponent interactable;

        [Inject]
        public AdventureHintController AdventureHintController { private get; set; }

        public DisplayCommand(InteractableComponent interactable)
        {
            this.interactable = interactable;
        }

        public void Execute()
        {
            interactable.Display();
            interactable.Item.EnableCollider();
            if (interactable.HasHint)
            {
                AdventureHintController.AddHint(interactable.Item);
            }

            interactable.Begin();
        }
    }
}
