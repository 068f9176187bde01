using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Holds the camera that draws effects (found items, chests) over a scene and its UI; it sees
    /// only the EffectOverlay layer.
    /// </summary>
    public class SceneEffectOverlayRoot : SceneRoot<SceneEffectOverlayRoot, SceneEffectOverlayController>
    {
        public Camera Camera;
    }
}
