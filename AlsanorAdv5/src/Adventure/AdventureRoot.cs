using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The root of an adventure scene. The play area loads first (the interface and the graph's
    /// commands use it), then the effect overlay, the interface, the multiple-choice screen and the pause screen.
    /// </summary>
    public class AdventureRoot : SceneRoot<AdventureRoot, AdventureController>
    {
        public override Type[] GetSubScenes()
        {
            return new Type[]
                   {
                       typeof(AdventureSceneRoot),
                       typeof(SceneEffectOverlayRoot),
                       typeof(AdventureUIRoot),
                       typeof(AdventureUIMultipleChoiceRoot),
                       typeof(AdventurePauseRoot)
                   };
        }
    }
}
