namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// The root of a popup that covers the whole screen, so the scene under it needs no blur.
    /// </summary>
    public abstract class FullScreenPopupSceneRoot<TSceneRoot, TSceneController> : PopupSceneRoot<TSceneRoot, TSceneController>
        where TSceneRoot : FullScreenPopupSceneRoot<TSceneRoot, TSceneController>
        where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
    {
    }
}
