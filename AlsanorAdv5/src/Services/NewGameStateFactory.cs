using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The state a new player starts with: the config's default game state (starting balances,
    /// energy, the first scene), stamped with the time the user was created. A player without a
    /// tutorial step starts the first-time funnel. No migration is marked as applied, so
    /// MigrateGameStateCommand then gives the new state everything the migrations add (landmarks,
    /// subregions, profile names, start values of later features).
    /// </summary>
    public class NewGameStateFactory
    {
        [Inject] public IConfigService ConfigService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public GameState Create()
        {
            var now = Scheduler.UtcNow;
            var gameState = ConfigService.GetConfig().CreateDefaultGameState() ?? new GameState();
            gameState.MetaState = gameState.MetaState ?? new MetaState();
            gameState.UserState = gameState.UserState ?? new UserState();

            gameState.MetaState.UserCreated = now;
            gameState.MetaState.LastModified = now;
            gameState.MetaState.LastSessionStart = now;

            var user = gameState.UserState;
            user.EnergyState.LastRefill = now;
            if (string.IsNullOrEmpty(user.Tutorial.CurrentStep))
            {
                user.Tutorial.CurrentStep = FunnelConstants.StartStep;
            }
            foreach (var scene in user.SceneState)
            {
                scene.Value.Id = scene.Value.Id ?? scene.Key;
            }
            return gameState;
        }
    }
}
