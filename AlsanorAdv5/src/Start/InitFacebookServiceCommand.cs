/*
 * Async command that returns the Facebook service's Init enumerator unchanged for the caller to
 * step, without recording a breadcrumb.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitFacebookServiceCommand : ICommandAsync
    {
        [Inject] public IFacebookService FacebookService { private get; set; }

        public IEnumerator Execute()
        {
            return FacebookService.Init();
        }
    }
}
