/*
 * Holds the button and label of one asset bundle viewer entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Testing
{
    public class AssetBundleViewerButton : MonoBehaviour
    {
        public Button Button;
        public Text Text;
    }
}
