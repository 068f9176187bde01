using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.HiddenObject
{
    /// <summary>
    /// Exposes the connect panel's texts, button, divider and animator to the controller that shows
    /// and wires it.
    /// </summary>
    public class LeaderboardFbConnectView : MonoBehaviour
    {
        public TextMeshProUGUI Description;
        public Button ConnectButton;
        public TextMeshProUGUI ButtonText;
        public GameObject Divider;
        public Animator Animator;
    }
}
