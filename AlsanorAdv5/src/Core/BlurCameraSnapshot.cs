/*
 * Tags a camera with capture and canvas layer masks plus blur settings; it holds data only.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    [RequireComponent(typeof(Camera))]
    public class BlurCameraSnapshot : MonoBehaviour
    {
        public LayerMask CaptureLayer;
        public LayerMask CanvasLayer;

        public BlurCameraSnapshotSettings settings;
    }
}
