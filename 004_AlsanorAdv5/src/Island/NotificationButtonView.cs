using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The view of a notification button driven by a NotificationButtonViewController: the island
    /// button view (button, animator, badge) under the name the older button controllers use.
    /// </summary>
    public class NotificationButtonView : NotificationIslandButtonView
    {
    }
}
