/*
 * Scene references for the volume browser; Volumes order defines volume numbers, element i being
 * volume i + 1.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeBrowserRoot : SceneRoot<VolumeBrowserRoot, VolumeBrowserController>
	{
        public RectTransform PopupContainer;
        public ScrollRect ScrollRect;
        public Button CloseButton;
        public List<VolumeView> Volumes;
        public CanvasGroup RootCanvasGroup;
	}
}
