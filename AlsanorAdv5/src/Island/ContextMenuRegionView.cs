/*
 * Holds the region context menu's title and body texts, plus its cancel and popup buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ContextMenuRegionView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;

        public Button CancelButton;
        public Button PopupButton;
    }
}
