/*
 * Initializes the bar by expiring drinks inside a game-state save, so the expiry is persisted with
 * that save.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class InitBarCommand : ICommand
    {
        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        
        public void Execute()
        {
            GameStateService.Save(() => { BarStateService.ExpireDrinks(); });
        }
    }
}
