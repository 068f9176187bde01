/*
 * Scene root holding the ordered list of funnel step panels, a full-screen pointer listener and a
 * background image.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
    public class FunnelSceneBrowserRoot : SceneRoot<FunnelSceneBrowserRoot, FunnelSceneBrowserController>
    {
        public List<FunnelSceneBrowserPanel> FunnelStep;
        public PointerListener FullscreenClickListener;

        public Image BGImage;
    }
}
