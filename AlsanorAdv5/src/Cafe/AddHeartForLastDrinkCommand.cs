/*
 * Grants a heart for the most recently gifted drink. It builds a heart message from that drink's
 * id and the configured heart reward amount, then records it as a received heart inside a
 * game-state save. When no gifted drink exists, it only logs at debug level.
 */
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class AddHeartForLastDrinkCommand : ICommand {

        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }

        private readonly Log Log = Log.Logger<AddHeartForLastDrinkCommand>();
        
        public void Execute()
        {
            var drinkState = BarStateService.GetLastGiftedDrink();
            if (drinkState != null)
            {
                var heartMessageData = new HeartMessageData()
                {
                   Id = drinkState.Data.Id,
                   Amount = CafeConfigService.GetHeartReward().Amount 
                };
                // The heart is added inside the Save callback so the bar-state change is persisted
                // with that save; the receiver id passed is a fixed literal.
                GameStateService.Save(() => BarStateService.AddReceivedHeart("demo0user001", heartMessageData));
            }
            else
            {
                Log.Debug($"No Active Drink Found !");
            }
        }
    }
}
