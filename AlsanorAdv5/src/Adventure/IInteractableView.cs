namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// A scene object that the player taps and that the adventure scene maps to its step
    /// (AdventureSceneController.SceneLookup).
    /// </summary>
    public interface IInteractableView
    {
    }
}
