using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The Alsanor network offer is available again once its saved wait time has passed.
    /// </summary>
    public class AlsanorNetworkStateService
    {
        private readonly AlsanorNetworkState state;
        private readonly IScheduler scheduler;

        public AlsanorNetworkStateService(AlsanorNetworkState state, IScheduler scheduler)
        {
            this.state = state;
            this.scheduler = scheduler;
        }

        public bool IsAvailable()
        {
            return scheduler.UtcNow >= state.NextAvailableIn;
        }
    }
}
