/*
 * Boost button view with a notification badge that shows the booster amount.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SceneBrowser
{
    public class StarBoostButtonView : SceneBrowserBoostButtonView
    {
        public NotificationBadgeView NotificationBadgeView;
    }
}
