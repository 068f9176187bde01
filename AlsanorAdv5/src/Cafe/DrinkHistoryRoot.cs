/*
 * Holds the inspector references of the drink history popup. These are the close button, the title
 * and empty-state texts, the scroll content with its two row templates and separator, and the
 * column titles. GetPopupSources reports CafeRoot as the source type to the popup base.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Object = UnityEngine.Object;
using DG.Tweening;
using Alsanor.Adv5.UI;

namespace Alsanor.Adv5.Cafe {
    public class DrinkHistoryRoot : PopupSceneRoot<DrinkHistoryRoot, DrinkHistoryController>
    {
        public Button CloseButton;
        
        public TextMeshProUGUI TitleTxt;
        public TextMeshProUGUI NoHistoryTxt;
        public TextMeshProUGUI NoActiveDrinksHintTxt;

        // Scroll-List
        [Header("Scroll-List")]
        public RectTransform ScrollListContent;
        public GameObject HistoryDrinkPrefab;
        public GameObject CurrentDrinkPrefab;
        /// <summary>
        /// Its sibling index inside ScrollListContent decides where cloned rows go: active rows
        /// above it, expired rows below.
        /// </summary>
        public GameObject SeparatorPrefab;
        
        public TextMeshProUGUI ScrollTitleDrink;
        public TextMeshProUGUI ScrollTitleUser;
        public TextMeshProUGUI ScrollTitleHearts;


        public override Type[] GetPopupSources()
        {
            return new[] {typeof(CafeRoot)};
        }
    }
}
