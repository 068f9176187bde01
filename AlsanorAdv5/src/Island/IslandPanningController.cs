namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Bound for the landmark tutorial (StartLandmarkTutorialCommand), which injects it and calls nothing on it.
    /// </summary>
    public class IslandPanningController
    {
    }
}
