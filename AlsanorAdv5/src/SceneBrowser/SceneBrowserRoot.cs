/*
 * Inspector references for the full-screen scene browser: the close button, the card list, the
 * component views, the energy discount controls, and the star boost button and effect views.
 * GetSubScenes lists the doober UI, HUD and energy discount popup roots as its sub-scenes.
 */
using System;
using Features.SceneBrowser.StarBoost;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class SceneBrowserRoot : FullScreenPopupSceneRoot<SceneBrowserRoot, SceneBrowserController>
    {
        public Button CloseButton;
        public ScrollRect ScrollRect;
        public SceneBrowserListView Cards;

        [Header("Components")]
        public ChapterSelectionView ChapterSelectionView;
        public EnergyCostView EnergyCostView;
        public TravelRequirementsView TravelView;
        public SceneBrowserBackgroundView SceneBrowserBackgroundView;
        public VolumeBrowserButtonView VolumeBrowserButtonView;
        public VolumeTeaserView VolumeTeaserView;

        [Header("EnergyDiscount")]
        public Button SkipEnergyDiscountButton;
        public SceneBrowserBoostButtonView EnergyDiscountView;
        
        [Header("Starboost")]
        public StarBoostButtonView StarBoostButtonView;
        /// <summary>
        /// Of the type that StarBoostEffectController takes as its view.
        /// </summary>
        public StarBoostEffectView StarBoostEffectView;

        public override Type[] GetSubScenes()
        {
            return new[] {typeof(DooberUIRoot), typeof(HudRoot), typeof(EnergyDiscountPopupRoot)};
        }
    }
}
