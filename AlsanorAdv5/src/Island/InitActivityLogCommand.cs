/*
 * Asks the bar state service to schedule logging of finished drinks. The command itself keeps no
 * state.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class InitActivityLogCommand : ICommand
    {
        [Inject]
        public BarStateService BarStateService { private get; set; }
        
        public void Execute()
        {
            BarStateService.ScheduleLogFinishDrinks();
        }
    }
}
