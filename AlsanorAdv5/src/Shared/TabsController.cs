/*
 * Manages a row of tabs keyed by category and a highlight bar that slides under the selected tab.
 * AddTab creates each controller through InjectionService and stores it by category; adding a
 * category twice throws from Dictionary.Add. Highlight positions come from TabAnimationData,
 * assuming one expanded tab and the rest collapsed. They are cached and recomputed whenever the
 * number of tabs changes. Init must supply the highlight and animation data before any tab is
 * selected or animated.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
    /// <summary>
    /// These are layout widths and timing for the highlight, in the highlight's anchored units.
    /// They are serialized so they can be set per tab bar.
    /// </summary>
    [Serializable]
    public class TabAnimationData
    {
        public float ExpandedTabWidth = 650f;
        public float CollapsedTabWidth = 150f;
        public float Spacing = 150f;
        public Ease HighlightAnimationCurve = Ease.InOutQuart;
        public float HighlightAnimationDuration = 0.2f;
    }
    
    public partial class TabsController<T> : IDisposable
    {
        private Action<T> selectStoreCategoryAction;
        
        private readonly Dictionary<T, TabViewController<T>> controllers = new Dictionary<T, TabViewController<T>>();
        /// <summary>
        /// This caches the highlight's anchored x for each category. It is rebuilt lazily by
        /// GetHighlightPosition.
        /// </summary>
        private Dictionary<T, float> highlightPositions;

        private RectTransform highlight;
        private TabAnimationData animationData;
        
        [Inject] public InjectionService InjectionService { private get; set; }

        public void Init(RectTransform highlight, TabAnimationData animationData)
        {
            this.highlight = highlight;
            this.animationData = animationData;
        }

        public void AddTab(TabView tabView, T storeCategory, int notifications = 0)
        {
            AddTab<TabViewController<T>>(tabView, storeCategory, notifications);
        }

        /// <summary>
        /// S lets callers add tabs with a subclass of TabViewController, which is constructed with
        /// new() and then injected. The badge is set without animation so the tab starts already
        /// showing its count.
        /// </summary>
        public void AddTab<S>(TabView tabView, T storeCategory, int notifications) where S : TabViewController<T>, new()
        {
            S controller = InjectionService.Inject<S>(new S());
            controller.Init(tabView, storeCategory, OnSelectCategory, AnimateHighlight);
            controller.DisplayNotificationBadge(notifications,false);
            controllers.Add(storeCategory, controller);
        }

        /// <summary>
        /// This expands the given tab and snaps the highlight straight to its position, with no
        /// tween. It does not collapse the other tabs.
        /// </summary>
        public void SetCategoryImmediate(T storeCategory)
        {
            controllers[storeCategory].Expanded = true;
            highlight.anchoredPosition = new Vector2(GetHighlightPosition(storeCategory), highlight.anchoredPosition.y);
        }

        public void SetSelectCategoryAction(Action<T> selectCategoryAction)
        {
            selectStoreCategoryAction = selectCategoryAction;
        }

        public void DisplayNotificationBadge(T category, int number)
        {
            controllers[category].DisplayNotificationBadge(number);
        }

        /// <summary>
        /// The parameter is a ShopCategory rather than T. It is compared with each key through
        /// Equals, so a tab expands only when its key equals the category and every other tab
        /// collapses.
        /// </summary>
        public void SelectCategory(ShopCategory category)
        {
            foreach (KeyValuePair<T, TabViewController<T>> keyValuePair in controllers)
            {
                keyValuePair.Value.Expanded = category.Equals(keyValuePair.Key);
            }
        }

        private void AnimateHighlight(T storeCategory)
        {
            float to = GetHighlightPosition(storeCategory);
            highlight.DOAnchorPosX(to, animationData.HighlightAnimationDuration).SetEase(animationData.HighlightAnimationCurve);
        }

        private float GetHighlightPosition(T storeCategory)
        {
            // The cache is rebuilt when it is missing or when tabs have been added since it was
            // made. A change in the tabs' order with the same count would not trigger a rebuild.
            if (highlightPositions == null || highlightPositions.Count != controllers.Count)
            {
                CalculateHighlightPositions();
            }
            return highlightPositions[storeCategory];
        }

        private void CalculateHighlightPositions()
        {
            highlightPositions = new Dictionary<T, float>();

            // The total row width is one expanded tab plus a collapsed tab and a gap for each
            // further tab. With the defaults and 3 tabs that is 650 + 300 × 2 = 1250.
            float width = animationData.ExpandedTabWidth + (animationData.CollapsedTabWidth + animationData.Spacing) * (controllers.Count - 1);
            int index = 0;
            // Positions follow the dictionary's key enumeration order, which must match the tabs'
            // left-to-right order.
            foreach (T key in controllers.Keys)
            {
                // This gives the centre of the expanded tab when it sits at this index, measured
                // from the row's middle. With 3 tabs it gives -300, 0 and 300.
                float position = index * (animationData.CollapsedTabWidth + animationData.Spacing) + animationData.ExpandedTabWidth / 2 - width / 2;
                highlightPositions[key] = position;
                index++;
            }
        }

        public void Dispose()
        {
            // SafeDispose is called on every tab controller created by AddTab.
            foreach (TabViewController<T> tab in controllers.Values)
            {
                tab.SafeDispose();
            }
        }
    }
}
