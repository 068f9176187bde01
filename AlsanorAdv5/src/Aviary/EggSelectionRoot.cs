/*
 * Scene root for egg selection: it declares the confirm popup as its one sub-scene and holds the
 * fade group, title, card template and scroll view.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Aviary
{
    public class EggSelectionRoot : SceneRoot<EggSelectionRoot, EggSelectionController>
    {
        public override Type[] GetSubScenes()
        {
            return new[]
            {
                typeof(EggSelectionConfirmPopupRoot),
            };
        }

        public CanvasGroup RootCanvasGroup;

        public TextMeshProUGUI TitleText;

        /// <summary>
        /// Kept inactive and cloned for every card.
        /// </summary>
        public EggSelectionCardView cardTemplate;
        public ScrollRect ScrollRect;
    }
}
