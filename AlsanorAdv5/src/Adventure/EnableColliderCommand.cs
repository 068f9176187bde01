/*
 * Command that turns on a stored scene item's collider when executed, the reverse of
 * DisableColliderCommand.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class EnableColliderCommand : ICommand
    {
        readonly SceneItem item;

        public EnableColliderCommand(SceneItem item)
        {
            this.item = item;
        }

        public void Execute()
        {
            item.Collider.enabled = true;
        }
    }
}
