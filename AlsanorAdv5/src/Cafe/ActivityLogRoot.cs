/*
 * Holds the activity log popup's scene references: the scroll rect, one template view per cell
 * kind used by the list controller, and a club browser button.
 */
namespace Alsanor.Adv5.Cafe {
    using UnityEngine;
    using UnityEngine.UI;
    using Core;
    using MessageQueue;
    using Services;
    using TMPro;

    public class ActivityLogRoot : PopupSceneRoot<ActivityLogRoot, ActivityLogController> {
        public ScrollRect ScrollRect;
        public DrinkFinishedMessageView DrinkFinishedMessageViewTemplate;
        public PlayerMessageView PlayerMessageViewTemplate;
        public ActivityLogSeparatorView ActivityLogSeparatorViewTemplate;
        public SimpleButton OpenClubBrowserButton;
    }
}
