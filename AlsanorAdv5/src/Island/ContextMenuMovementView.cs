/*
 * Exposes the movement context menu's title and its confirm, store and cancel buttons to a
 * controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Alsanor.Adv5.Island
{
    public class ContextMenuMovementView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;

        public Button ConfirmButton;
        public Button StoreButton;
        public Button CancelButton;
    }
}
