/*
 * Lists the four sub-scene root types that make up the mode: the play area, the UI, the effect
 * overlay and the tap-to-start screen.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceRoot : SceneRoot<SpotTheDifferenceRoot, SpotTheDifferenceController>
    {
        public override Type[] GetSubScenes()
        {
            return new Type[]
                   {
                       typeof(SpotTheDifferenceSceneRoot),
                       typeof(SpotTheDifferenceUIRoot),
                       typeof(SpotTheDifferenceSceneEffectOverlayRoot),
                       typeof(SpotTheDifferenceTapToStartRoot)
                   };
        }
    }
}
