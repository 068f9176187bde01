/*
 * Inspector-tunable blur parameters with defaults such as two blur iterations, blur size one and
 * downsample three.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public class BlurCameraSnapshotSettings : MonoBehaviour
    {
        public Material OptionalOverlayMaterial = null;
        public int BlurIterations = 2;
        public float BlurSize = 1f;
        public Color TintColor = Color.white;
        public int CanvasZPosition = 4;
        public int Downsample = 3;
    }
}
