/*
 * Pauses adventure play by pausing the session, hiding the adventure UI, then showing the pause
 * display, in that order. All three dependencies are set by injection before Execute.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class PauseAdventureGameplayCommand : ICommand
    {
        [Inject]
        public AdventurePauseController AdventurePauseController { get; set; }

        [Inject]
        public AdventureUIController AdventureUIController { get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        public PauseAdventureGameplayCommand()
        {
        }

        public void Execute()
        {
            AdventureSession.Pause();
            AdventureUIController.HideUI();
            AdventurePauseController.Display();
        }
    }
}
