/*
 * Initializes the clubs service on Execute, so ClubsService must be injected beforehand.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs
{
    public class InitClubsCommand : ICommand
    {
        [Inject]
        public ClubsService ClubsService { private get; set; }

        public void Execute()
        {
            ClubsService.Init();
        }
    }
}
