/*
 * Scene root that exposes the touch blocker the cliffhanger controller toggles during playback.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cliffhanger
{
    public class CliffhangerRoot : SceneRoot<CliffhangerRoot, CliffhangerController>
    {
        public GameObject TouchBlocker;
    }
}
