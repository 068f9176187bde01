using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Hands the parts of the saved SocialState to their services; Init must run before the
    /// services are read.
    /// </summary>
    public class SocialStateService
    {
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public SocialState State { get; protected set; }

        public FacebookStateService FacebookStateService { get; private set; }

        public GooglePlayGamesStateService GooglePlayGamesStateService { get; private set; }

        public AlsanorNetworkStateService AlsanorNetworkStateService { get; private set; }

        public void Init(SocialState state)
        {
            State = state;
            FacebookStateService = new FacebookStateService(state.FacebookState, Scheduler);
            GooglePlayGamesStateService = new GooglePlayGamesStateService(state.GooglePlayGamesState);
            AlsanorNetworkStateService = new AlsanorNetworkStateService(state.AlsanorNetworkState, Scheduler);
        }
    }
}
