/*
 * Command that tells the adventure scene controller to remove all of its listeners. It keeps no
 * state of its own.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class RemoveAdventureSceneListenersCommand : ICommand
    {
        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public RemoveAdventureSceneListenersCommand()
        {
        }

        public void Execute()
        {
            AdventureSceneController.RemoveAllListeners();
        }
    }
}
