/*
 * Command that deactivates the whole game object of a stored scene item, not just its collider.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class DisableCommand : ICommand
    {
        readonly SceneItem item;

        public DisableCommand(SceneItem item)
        {
            this.item = item;
        }

        public void Execute()
        {
            item.gameObject.SetActive(false);
        }
    }
}
