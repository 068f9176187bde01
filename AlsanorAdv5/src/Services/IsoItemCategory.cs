namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The kind of an iso item; the config's "category" names it in lower case (e.g. "building"),
    /// and asset file names use it the same way (IsoItemConfigExtensions.AssetFileName).
    /// </summary>
    public enum IsoItemCategory
    {
        Decoration,
        Building,
        Landmark,
        Shrub,
        Ground,
        Obstacle,
        Region,
        StaticItem
    }
}
