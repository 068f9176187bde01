using Alsanor.Adv5.Core;
using NLog;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Runs once a session, after the state is loaded: counts the session and checks the clock
    /// against the latest time the game has seen. A clock set back (beyond a small tolerance for
    /// clock drift) marks the user as travelling in time, so timers are not trusted; otherwise the
    /// time seen moves on.
    /// </summary>
    public class TimeTravelCommand : ICommand
    {
        public static readonly System.TimeSpan Tolerance = System.TimeSpan.FromMinutes(5);

        private readonly Log Log = NLog.Log.Logger<TimeTravelCommand>();

        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public TimeTravelStateService TimeTravelStateService { private get; set; }

        private readonly GameState gameState;

        public TimeTravelCommand(GameState gameState)
        {
            this.gameState = gameState;
        }

        public void Execute()
        {
            var state = gameState.UserState.TimeTravelState;
            var now = Scheduler.UtcNow;
            GameStateService.Save(() =>
            {
                var firstSession = state.LastSeenTime == System.DateTime.MinValue;
                if (!firstSession)
                {
                    state.SessionCount += 1;
                }

                state.IsTravellingInTime = !firstSession && now < state.LastSeenTime - Tolerance;
                if (state.IsTravellingInTime)
                {
                    Log.Warn("Clock is behind the last time seen: {0} < {1}", now, state.LastSeenTime);
                }
                else if (now > state.LastSeenTime)
                {
                    state.LastSeenTime = now;
                }

                gameState.MetaState.LastSessionStart = now;
            });
            TimeTravelStateService.Init(state);
        }
    }
}
