namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Birds on the island.
    /// </summary>
    public enum BirdType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 is not a defined bird.
        /// </summary>
        Starling = 1,
        Seagull,
        Parrot,
        Goose,
        Albatross,
        Crane
    }
}
