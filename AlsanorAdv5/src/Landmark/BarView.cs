/*
 * Holds Inspector-set glow colours and the glow and fill images of a bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark {
    public class BarView : MonoBehaviour
    {
        public Color GlowRenovate;
        public Color GlowVideoAd;
        public Image Glow;
        public Image Fill;
    }
}
