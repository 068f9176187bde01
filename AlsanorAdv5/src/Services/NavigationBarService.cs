namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The device's navigation bar (the system buttons at the screen's edge): whether the game
    /// shows it or hides it for a full screen view. A device without one keeps the state only.
    /// </summary>
    public class NavigationBarService
    {
        public bool IsVisible { get; private set; } = true;

        public void Hide()
        {
            IsVisible = false;
        }
    }
}
