using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A service that holds the state of the time travel logic.
    /// </summary>
    public class TimeTravelStateService
    {
        TimeTravelState state;

        public TimeTravelStateService()
        {
        }

        public void Init(TimeTravelState state)
        {
            this.state = state;
        }

        /// <summary>
        /// Determines whether the user's schedule is currently time-travelled.
        /// </summary>
        /// <returns><c>true</c> if a state is set and it is travelling in time, <c>false</c> otherwise.</returns>
        public bool IsTravellingInTime()
        {
            // Before Init, or with a null state, this reports that no time travel is happening.
            return state != null && state.IsTravellingInTime;
        }

        /// <summary>
        /// Returns the stored session count plus one, or zero when no state is set.
        /// </summary>
        /// <returns>The session count.</returns>
        public int GetSessionCount()
        {
            // The stored count is offset by one, so a stored 0 is reported as 1; a missing state
            // reports 0.
            return state == null ? 0 : state.SessionCount + 1;
        }
    }
}
