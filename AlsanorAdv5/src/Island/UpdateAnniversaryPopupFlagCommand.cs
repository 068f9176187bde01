/*
 * Resets the stored time of the last anniversary popup once its cooldown has passed, writing
 * DefaultDate back as the marker for no recent popup.
 */
using Alsanor.Adv5.Anniversary;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class UpdateAnniversaryPopupFlagCommand : ICommand
    {

        public UpdateAnniversaryPopupFlagCommand()
        {}
        
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public CacheStateService CacheStateService { private get; set; }
        [Inject]
        public IScheduler Scheduler { private get; set; }
        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }
        

        public void Execute()
        {
            // A cache still holding DefaultDate means there is nothing to reset.
            var hasPopupBeenShown = CacheStateService.State.LastAnniversaryPopup != AnniversaryConstants.DefaultDate;
            // With a 24 hour cooldown and a popup at 10:00, only runs strictly later than 10:00
            // the next day count as over.
            var isCooldownOver = Scheduler.UtcNow > CacheStateService.State.LastAnniversaryPopup.AddHours(ConstantsConfigService.AnniversaryConstantsConfig.PopupCooldownInHours);
            if(hasPopupBeenShown && isCooldownOver)
            {
                // The reset is made inside the GameStateService.Save callback.
                GameStateService.Save(() => CacheStateService.State.LastAnniversaryPopup = AnniversaryConstants.DefaultDate);
            }
        }
   }
}
