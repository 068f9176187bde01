/*
 * Turns gesture handling off in the adventure scene controller when a drag begins. The controller
 * must be injected before Execute runs.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class BeginDragCommand : ICommand
    {
        [Inject]
        public AdventureSceneController AdventureSceneController { get; set; }

        public BeginDragCommand()
        {
        }

        public void Execute()
        {
            AdventureSceneController.SetGestureControllerActive(false);
        }
    }
}
