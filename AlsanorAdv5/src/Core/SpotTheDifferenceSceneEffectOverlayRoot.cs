/*
 * Holds the effect-overlay scene's left and right cameras, which PrepareSceneCommand lists as
 * raycast-blocking cameras for touch input.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public class SpotTheDifferenceSceneEffectOverlayRoot : SceneRoot<SpotTheDifferenceSceneEffectOverlayRoot, SpotTheDifferenceSceneEffectOverlayController>
    {
        public Camera LeftCamera;
        public Camera RightCamera;
    }
}
