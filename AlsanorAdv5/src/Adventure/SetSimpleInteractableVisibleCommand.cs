/*
 * Command that shows or hides the scene root of an interactable when executed. Only simple blocker
 * and simple pickup components are affected; any other kind is left unchanged.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class SetSimpleInteractableVisibleCommand : ICommand
    {
        private readonly InteractableComponent simpleInteractable;
        private readonly bool isVisible;

        public SetSimpleInteractableVisibleCommand(InteractableComponent simpleInteractable, bool show)
        {
            this.simpleInteractable = simpleInteractable;
            this.isVisible = show;
        }

        public void Execute()
        {
            if (simpleInteractable is SimpleBlockerComponent || simpleInteractable is SimplePickupComponent)
            {
                this.simpleInteractable.Item.Root.SetActive(isVisible);
            }
        }
    }
}
