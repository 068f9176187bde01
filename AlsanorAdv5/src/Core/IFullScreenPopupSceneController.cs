namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Marks the controller of a popup that covers the whole screen; the popup stack listeners
    /// skip the blur for it.
    /// </summary>
    public interface IFullScreenPopupSceneController
    {
    }
}
