using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// Reference holder shared by every card of the scene browser: its title and the button that
    /// plays the scene, with the button's label.
    /// </summary>
    public class SceneBrowserCard : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public Button Button;
        public TextMeshProUGUI ButtonText;
    }
}
