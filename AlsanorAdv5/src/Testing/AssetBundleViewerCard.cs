/*
 * Holds the text, the image, the image object and two layout elements of one asset bundle viewer
 * card.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Testing
{
    public class AssetBundleViewerCard : MonoBehaviour
    {
        public Text Text;
        public Image Image;
        public GameObject ImageGo;
        public LayoutElement LayoutElement;
        public LayoutElement ImageLayoutElement;
    }
}
