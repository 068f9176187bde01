/*
 * Passes a daily login bonus iso reward on to island placement. Execute closes the popup, then
 * starts a separate placement command for the reward's item id, so the item is placed after the
 * popup is gone and outside this command's own coroutine.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class PlaceDailyLoginBonusIsoCommand : ICommandAsync
    {
        /// <summary>
        /// Only its Id is read, as the id of the item to place.
        /// </summary>
        private readonly RewardController rewardController;
        
        [Inject]
        public DailyLoginBonusController DailyLoginBonusController { private get; set; }
        
        [Inject] 
        public InjectionService InjectionService { private get; set; }
		
		[Inject]
		public IslandIsometryController IslandIsometryController { private get; set; }

		public PlaceDailyLoginBonusIsoCommand(RewardController rewardController)
        {
            this.rewardController = rewardController;
        }

        /// <summary>
        /// The popup is closed before placement starts. Placement runs as its own coroutine, and
        /// this command finishes at once.
        /// </summary>
        public IEnumerator Execute()
        {
            DailyLoginBonusController.Close();
            InjectionService.Inject(new PlaceRewardedIsoItemCommand(rewardController.Id)).Execute().StartAndCatch();
            return Coroutines.Empty();
        }
    }
}
