/*
 * Updates the stored maximum flower count from the current flowers inside a game state save, then
 * updates peer group progress.
 */
using Alsanor.Coroutines;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class UpdateMaxFlowersCommand : ICommand
    {

        public UpdateMaxFlowersCommand()
        {}

        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }             
		[Inject]
		public FlowerStateService FlowerStateService { private get; set; }
		[Inject]
		public PeerGroupService PeerGroupService { private get; set; }

        public void Execute()
        {
            GameStateService.Save(() =>
            {
				// The current flowers are read inside the save callback, at the moment it runs.
				FlowerStateService.UpdateMaxFlowers(FlowerStateService.GetCurrentFlowers());
            });
			// Peer progress is updated after the save call, outside its callback.
			PeerGroupService.UpdatePlayerProgress();
        }
    }
}
