/*
 * Sets up the perfect-round panel by writing the same localised streak text into both labels, then
 * passes the panel's game object and event relay to the shared base setup.
 */
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
    public class PerfectViewController : SceneCompleteSubController
    {
        public void Init(PerfectView view)
        {
            view.Text.text = LocalisationService.GetText("ho.endround.streak_earned");
            view.VFXText.text = LocalisationService.GetText("ho.endround.streak_earned");
            base.Init(view.gameObject, view.AnimationEventDispatcher);
        }
    }
}
