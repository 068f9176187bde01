namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    /// <summary>
    /// A list of different outcomes for the scene
    /// </summary>
    public enum SceneOutcome // Network-Json: [Core], [BackEnd]
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 is neither outcome.
        /// </summary>
        Won = 1, // shift ok
        Quit = 2 // shift failed, but no penalty
    }
}
