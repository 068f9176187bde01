/*
 * Holds the scene references for the volume browser button: its container, button, books image,
 * frame and fading canvas group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeBrowserButtonView : MonoBehaviour
    {
        public Transform Container;
        public Button Button;
        public Image BooksImage;
        public CanvasGroup rootCanvasGroup;
        public Image ButtonFrame;
    }
}
