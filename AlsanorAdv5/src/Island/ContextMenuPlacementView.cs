/*
 * Holds placement menu widgets; the storage placement controller sets TitleText and wires
 * ConfirmButton and CancelButton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ContextMenuPlacementView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;

        public Button ConfirmButton;
        public Image ConfirmButtonGlowImage;
        public Button CancelButton;
    }
}
