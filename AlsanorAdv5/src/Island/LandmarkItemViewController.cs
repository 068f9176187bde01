namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The view controller of a landmark (IsoItemCategory.Landmark, see IsoItemCategoryExtension).
    /// A landmark is renovated through its popup, not moved or stored, so its view is selected,
    /// placed and sorted as any other item's; the type keeps landmarks apart from other items.
    /// </summary>
    public class LandmarkItemViewController : IsoItemViewController
    {
    }
}
