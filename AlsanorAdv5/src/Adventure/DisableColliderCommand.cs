/*
 * Command that turns off a stored scene item's collider when executed, leaving the item's game
 * object active.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class DisableColliderCommand : ICommand
    {
        readonly SceneItem item;

        public DisableColliderCommand(SceneItem item)
        {
            this.item = item;
        }

        public void Execute()
        {
            item.Collider.enabled = false;
        }
    }
}
