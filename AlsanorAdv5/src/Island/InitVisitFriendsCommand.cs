/*
 * Removes shrub placements recorded for the player and those recorded for friends. Both cleanups
 * are passed as one callback to the game state service's Save, so they go through a single Save
 * call.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class InitVisitFriendsCommand : ICommand
    {
        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        
        public void Execute()
        {
            GameStateService.Save(() =>
            {
                VisitFriendsStateService.CleanupShrubPlacementsByPlayer();
                VisitFriendsStateService.CleanupShrubPlacementsByFriend();
            });
        }
    }
}
