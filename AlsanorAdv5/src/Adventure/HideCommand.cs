/*
 * Command that calls Hide on a stored interactable component when executed.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class HideCommand : ICommand
    {
        readonly InteractableComponent item;

        public HideCommand(InteractableComponent item)
        {
            this.item = item;
        }

        public void Execute()
        {
            this.item.Hide();
        }
    }
}
