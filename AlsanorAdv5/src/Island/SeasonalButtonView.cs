using Adv5.Island.Sets;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Services.Identifiers;
using Alsanor.Adv5.Hud;

using IconView = Alsanor.Adv5.Hud.IconView;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// View which represents the button to open the popup from main hud.
    /// </summary>
    public class SeasonalButtonView : ResourceHudView
    {
        public UnityEngine.UI.Button Button;
        
        public UnityEngine.RectTransform ButtonTransform;
        public UnityEngine.CanvasGroup CanvasGroup;
        public NotificationBadgeView NotificationBadge;

        public UnityEngine.Animator ButtonAnimator;
        
        public TMPro.TextMeshProUGUI TimerText;

    }
}
