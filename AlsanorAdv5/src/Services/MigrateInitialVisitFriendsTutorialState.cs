namespace Alsanor.Adv5.Services
{
    public class MigrateInitialVisitFriendsTutorialState : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            gameState.UserState.Tutorial.HasSeenVisitFriendsTutorial = false;
        }
    }
}
