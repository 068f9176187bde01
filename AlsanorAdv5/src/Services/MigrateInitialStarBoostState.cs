/*
 * Marks both star boost tutorials, the scene browser one and the starbox one, as unseen for every
 * player, with no condition.
 */
namespace Alsanor.Adv5.Services
{
    public class MigrateInitialStarBoostState : IMigration
    {
        public void Migrate(GameState gameState)
        {
            gameState.UserState.Tutorial.HasSeenStarBoostSceneBrowserTutorial = false;
            gameState.UserState.Tutorial.HasSeenStarBoostStarboxTutorial = false;
        }
    }
}
