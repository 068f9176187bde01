/*
 * Command that initialises the identity service without any breadcrumb or logging of its own.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitIdentityServiceCommand : ICommand
    {
        [Inject] public IIdentityService IdentityService { private get; set; }

        public void Execute()
        {
            IdentityService.Init();
        }
    }
}
