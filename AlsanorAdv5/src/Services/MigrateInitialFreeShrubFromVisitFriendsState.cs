using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    // Visit Friends have given us free shrubs since times immemorial
    // As near epoch as it is 1470 (plus minus a few years)
    // But now the server compares time in UTC and will not give us
    // more than one shrub a day so we need to migrate
    public class MigrateInitialFreeShrubFromVisitFriendsState : IMigration
    {
        [Inject]
        public IScheduler Scheduler 
        {
            private get; set; 
        }

        public void Migrate(GameState gameState)
        {
            // Records a shrub as received now in UTC. The once-a-day check then starts from the
            // migration time, not from an old or unset value.
            gameState.UserState.VisitFriendsState.LastShrubReceivedTime = Scheduler.UtcNow;
        }
    }
}
