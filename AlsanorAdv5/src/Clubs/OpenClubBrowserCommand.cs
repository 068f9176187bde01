/*
 * Loads the club browser popup, calls Init on its controller, and starts the load through
 * StartAndCatch instead of returning it.
 */
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class OpenClubBrowserCommand : ICommand
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public void Execute()
        {
            PopupLoader.Load<ClubBrowserRoot, ClubBrowserController>(true, ctrl => ctrl.Init()).StartAndCatch();
        }
    }
}
