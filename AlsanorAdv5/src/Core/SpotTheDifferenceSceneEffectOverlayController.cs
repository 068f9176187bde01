/*
 * Serves as the effect-overlay scene's controller and, as an ISceneEffectRenderer, moves a given
 * object onto the EffectOverlay layer so that layer's cameras draw it.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public class SpotTheDifferenceSceneEffectOverlayController : SceneController<SpotTheDifferenceSceneEffectOverlayController, SpotTheDifferenceSceneEffectOverlayRoot>, ISceneEffectRenderer
    {
        public void RenderWithEffectOverlayCamera(GameObject gameObject)
        {
            gameObject.layer = LayerConstants.EffectOverlay.ToInt();
        }
    }
}
