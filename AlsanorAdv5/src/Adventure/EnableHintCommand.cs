using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The hint button may point at the item from now on.
    /// </summary>
    public class EnableHintCommand : ICommand
    {
        readonly SceneItem item;

        [Inject]
        public AdventureHintController AdventureHintController { private get; set; }

        public EnableHintCommand(SceneItem item)
        {
            this.item = item;
        }

        public void Execute()
        {
            AdventureHintController.AddHint(item);
        }
    }
}
