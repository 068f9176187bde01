/*
 * Synchronously initialises the injected social friends service; the property must be injected
 * before Execute.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitSocialFriendsServiceCommand : ICommand
    {
        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        public void Execute()
        {
            SocialFriendsService.Init();
        }
    }
}
