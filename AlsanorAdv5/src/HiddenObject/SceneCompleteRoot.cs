/*
 * Scene root that exposes the end-of-round screen's touch blocker, tap-to-skip label and its three
 * completion panels to the controller.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
    public class SceneCompleteRoot : SceneRoot<SceneCompleteRoot, SceneCompleteController>
    {
        public PointerListener TouchBlocker;
        public TMPro.TextMeshProUGUI TapToSkipText;
        public SceneClearedView SceneClearedView;
        public PerfectView PerfectView;
        public ClueFoundView ClueFoundView;
    }
}
