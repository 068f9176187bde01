/*
 * Command that starts every interactable component it was given, in list order. The list is stored
 * by reference, so changes made before Execute are seen.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class DisplayCombinationCommand: ICommand
    {
        readonly System.Collections.Generic.List<InteractableComponent> interactableComponents;

        public DisplayCombinationCommand(System.Collections.Generic.List<InteractableComponent> interactableComponents)
        {
            this.interactableComponents = interactableComponents;
        }

        public void Execute()
        {
            foreach (var interactableComponent in interactableComponents)
            {
                interactableComponent.Begin();
            }
        }
    }
}
