/*
 * Holds references to one layout entry's main button, file name label and delete button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Tools {

    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class LayoutFileButton : MonoBehaviour {
        public Button LayoutButton;
        public TextMeshProUGUI LayoutFileName;
        public Button DeleteButton;
    }
}
