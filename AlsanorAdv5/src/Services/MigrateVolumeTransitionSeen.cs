/*
 * Raises the seen volume transition count from exactly 1 to 2 when the scene state already has an
 * entry for scene "101-01"; any other count is left unchanged.
 */
namespace Alsanor.Adv5.Services
{
    public class MigrateVolumeTransitionSeen : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            if(gameState.UserState.Tutorial.SeenVolumeTransitions == 1 && UserHasUnlockedFirstSceneOfNewVolume(gameState))
            {
                gameState.UserState.Tutorial.SeenVolumeTransitions = 2;
            }
        }

        private bool UserHasUnlockedFirstSceneOfNewVolume(GameState gameState)
        {
            return gameState.UserState.SceneState.ContainsKey("101-01");
        }
    }
}
