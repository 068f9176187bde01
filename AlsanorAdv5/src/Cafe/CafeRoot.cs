/*
 * Holds the serialized scene references that CafeController reads for the cafe popup, and declares
 * which sub-scene roots load along with it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Cafe
{
    public class CafeRoot : PopupSceneRoot<CafeRoot, CafeController>
    {
        public Camera CafeCamera;
        public Canvas MainMenuCanvas;
        public RectTransform BackgroundPanel;
        public Button CloseButton;
        public SimpleButton CheatButton;
        
        [Header("Tabs")]
        public RectTransform TabHighlight;
        public TabAnimationData TabAnimationData;
        public TabView ActivityLogTab;
        public TabView BarTab;
        public TabView EventsTab;
        public TabView LeaguesTab;

        /// <summary>
        /// Lists the four sub-scene roots, which pair with the four controller types that
        /// CafeController maps to tabs; a new tab there needs its root added here as well.
        /// </summary>
        public override Type[] GetSubScenes()
        {
            return new[] { typeof(ActivityLogRoot), typeof(BarRoot), typeof(EventsRoot), typeof(LeaguesRoot) };
        }
    }
}
