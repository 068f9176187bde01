/*
 * Declares the time attack scene root, bound to TimeAttackController, and lists four sub-scene
 * roots: the playable scene, the UI, the effect overlay and tap-to-start.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.TimeAttack;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackRoot : SceneRoot<TimeAttackRoot, TimeAttackController>
    {
        public override Type[] GetSubScenes()
        {
            return new[]
            {
                typeof(TimeAttackSceneRoot),
                typeof(TimeAttackUIRoot),
                typeof(SceneEffectOverlayRoot),
                typeof(TimeAttackTapToStartRoot)
            };
        }
    }
}
