/*
 * Holds a star's foreground image and the background shown while the star isn't full.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class SceneBrowserStarView : MonoBehaviour
    {
        public Image StarImage;
        public Image StarImageBG;
    }
}
