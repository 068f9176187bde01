/*
 * Marks both the HO hint tutorial and the HO penalty tutorial as unseen for every player, with no
 * condition.
 */
namespace Alsanor.Adv5.Services
{
    public class MigrateInitialHOHintTutorialState : IMigration
    {
        public void Migrate(GameState gameState)
        {
            gameState.UserState.Tutorial.HasSeenHOHintTutorial = false;
            gameState.UserState.Tutorial.HasSeenHOPenaltyTutorial = false;
        }
    }
}
