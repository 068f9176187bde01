/*
 * Modes of interacting with iso items; None, the zero default, means no mode.
 */
namespace Alsanor.Adv5.Island
{
    public enum IsoItemInteractionMode
    {
        None,

        SelectionMode,

        MovementMode,

        PlacementMode,

        StoragePlacementMode
    }
}
