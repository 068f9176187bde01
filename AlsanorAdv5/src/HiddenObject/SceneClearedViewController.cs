/*
 * Sets up the scene-cleared panel by writing the same localised text into both labels, then passes
 * the panel's game object and event relay to the shared base setup.
 */
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
    public class SceneClearedViewController : SceneCompleteSubController
    {
        public void Init(SceneClearedView view)
        {
            view.Text.text = LocalisationService.GetText("ho.endround.scene_cleared");
            view.VFXText.text = LocalisationService.GetText("ho.endround.scene_cleared");
            base.Init(view.gameObject, view.AnimationEventDispatcher);
        }
    }
}
