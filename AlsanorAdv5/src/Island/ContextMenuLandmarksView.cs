/*
 * Holds references to the landmark context menu's texts and buttons. Unity serializes these public
 * fields, so they are assigned on the component rather than in code.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ContextMenuLandmarksView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI LevelText;
        public TextMeshProUGUI FlowersText;
        public TextMeshProUGUI BodyText;

        public Button CloseButton;
        public Button UpgradeButton;
        public Button UpgradeWithWatchAdButton;
        public Button CollectEnergyButton;
        public Image WatchAdGlowImage;
    }
}
