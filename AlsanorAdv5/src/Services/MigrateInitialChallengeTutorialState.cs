/*
 * Resets the challenges tutorial flag to false for players whose challenge task list is null or
 * empty; players with any task keep it.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MigrateInitialChallengeTutorialState : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            if(CollectionsExtension.IsNullOrEmpty(gameState.UserState.ChallengesState.Tasks))
            {
                gameState.UserState.Tutorial.HasSeenChallengesTutorial = false;
            }
        }
    }
}
