/*
 * Holds an interactable component, stored unchanged from the constructor argument, and calls its
 * Complete method when the command executes.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class CompleteInteractableCommand : ICommand
    {
        readonly InteractableComponent interactable;

        public CompleteInteractableCommand(InteractableComponent blocker)
        {
            this.interactable = blocker;
        }

        public void Execute()
        {
            this.interactable.Complete();
        }
    }
}
