/*
 * Command that asks the injected adventure UI controller to hide the note UI. The controller must
 * be injected before Execute.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class HideNoteUICommand : ICommand
    {
        [Inject]
        public AdventureUIController AdventureUIController { get; set; }

        public HideNoteUICommand()
        {
        }

        public void Execute()
        {
            AdventureUIController.HideNoteUI ();
        }
    }
}
