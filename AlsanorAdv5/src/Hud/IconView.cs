using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// An icon of the HUD on its own, with the animator that pulses it.
    /// </summary>
    public class IconView : MonoBehaviour
    {
        public Image Icon;
        public Animator IconAnimator;
    }
}
