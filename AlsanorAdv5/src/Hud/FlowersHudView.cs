/*
 * Flowers HUD view holding a level fill bar and label, a player avatar with a tutorial anchor, and
 * separate colors for default and max-level states.
 */
using UnityEngine;
using Alsanor.Adv5.PlayerProfiles;
using UnityEngine.UI;

namespace Alsanor.Adv5.Hud
{
    public class FlowersHudView : ResourceHudView
    {
        public Color DefaultColor;
        public Color MaxLevelColor;
        public Color MaxLevelCatchUpColor;
        public PlayerProfileAvatarView AvatarView;
        public RectTransform AvatarTutorialAnchor;
        public Image Fill;
        public TMPro.TextMeshProUGUI LevelText;
        public Button Button;
    }
}
