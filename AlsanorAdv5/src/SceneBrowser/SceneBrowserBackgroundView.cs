using UnityEngine;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// The scene browser's background picture, larger than the screen so it can pan with the
    /// content shown.
    /// </summary>
    public class SceneBrowserBackgroundView : MonoBehaviour
    {
        public RectTransform Background;
    }
}
