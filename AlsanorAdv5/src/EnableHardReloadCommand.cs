/*
 * Turns on hard reload by calling the injected LifeCycleService, which must be injected before
 * Execute.
 */
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5
{
    public class EnableHardReloadCommand: ICommand
    {
        [Inject]
        public LifeCycleService LifeCycleService { private get; set; }
        
        public void Execute()
        {
            LifeCycleService.EnableHardReload();
        }
    }
}
