namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Used by the `PlaceableCenterTo`script.
    /// Determines how the preview (the item that shwos where a new obstacle will be removed, a new item placed, etc.)
    /// will be centered.
    /// </summary>
    public enum Alignment
    {
        /// <summary>
        /// Top is 0, so an unset alignment uses Top.
        /// </summary>
        Top,
        Center,
        Bottom,
        XCenterYMax
    }
}
