using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Effects are moved onto the EffectOverlay layer, with all their children, so they draw on
    /// the overlay camera above the scene.
    /// </summary>
    public class SceneEffectOverlayController : SceneController<SceneEffectOverlayController, SceneEffectOverlayRoot>, ISceneEffectRenderer
    {
        public void RenderWithEffectOverlayCamera(GameObject itemGameObject)
        {
            itemGameObject.transform.SetLayer(LayerConstants.EffectOverlay.ToInt());
        }
    }
}
