namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// None is 0, so an uninitialised status reads as None. That is also the value for instances
    /// that do not exist, so the two cannot be told apart.
    /// </summary>
    public enum TimeLimitedEventStatus
    {
        /// <summary>
        /// Id given to time limited event instances which do not exist.
        /// For example, ToTimeLimitedAssetId and ToTimeLimitedEventStatus return this value.
        /// </summary>
        None,

        /// <summary>
        /// Same value as None: no event the player can see or join.
        /// </summary>
        Unavailable = None,

        /// <summary>
        /// Showing off the event to the player and letting him know how to unlock it. The Event is not available to the player, yet.
        /// </summary>
        Preview,

        /// <summary>
        /// The event is Running and available for the player.
        /// </summary>
        Running,

        /// <summary>
        /// The event has been over recently and the rewards can be picked up, currency can be used, but new starboxes can't be opended.
        /// </summary>
        Cooldown
    }
}
