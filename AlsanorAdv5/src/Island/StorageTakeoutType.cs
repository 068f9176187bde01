using System;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Type of takeout item in the storage view.
    /// None: No item was tapped
    /// Tapped: Item was tapped only, open context menu
    /// Dragged: Item was dragged towards the isometric scene view. Close storage view, enable placement mode
    /// PlaceAnother: Item was tapped in the storage
    ///        while the current item is still beeing placed. Close storage view, replace item, enable placement mode
    /// </summary>
    public enum StorageTakeoutType
    {
        /// <summary>
        /// None is 0 and the default, so an unset takeout means no item was tapped. PlaceAnother
        /// differs from Tapped because another item is still being placed.
        /// </summary>
        None,
        Tapped,
        Dragged,
        PlaceAnother
    }
}
