/*
 * Holds the image whose fill shows asset bundle download progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Shared
{
    public class LoadingProgressView : MonoBehaviour
    {
        public Image ProgressImage;
    }
}
