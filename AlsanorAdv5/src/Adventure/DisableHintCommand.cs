using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The hint button no longer points at the item.
    /// </summary>
    public class DisableHintCommand : ICommand
    {
        readonly SceneItem item;

        [Inject]
        public AdventureHintController AdventureHintController { private get; set; }

        public DisableHintCommand(SceneItem item)
        {
            this.item = item;
        }

        public void Execute()
        {
            AdventureHintController.RemoveHint(item);
        }
    }
}
