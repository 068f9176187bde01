/*
 * Builds one bar per item inside the container and fills the bars in order as items are collected.
 * The first bar uses the start prefab, the last uses the end prefab, and the rest use the plain
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class ProgressViewController
    {
        private static readonly int FillTrigger = Animator.StringToHash("fill");
        private ProgressView view;
        private Queue<BarView> barViews;

        public void Init(ProgressView view, int totalItems)
        {
            this.view = view;
            InitBars(totalItems);
        }

        public void CollectItem()
        {
            // Once every bar is filled, any further collections are ignored.
            if (barViews.Count > 0) {
                var bar = barViews.Dequeue();
                bar.Animator.SetTrigger(FillTrigger);
            }
        }

        private void InitBars(int totalItems)
        {
            // Removing the old children lets Init run again without stacking bars.
            view.Container.RemoveChildren();
            barViews = new Queue<BarView>();
            for (var i = 0; i < totalItems; i++) {
                // The i == 0 case is checked first, so a totalItems of 1 gives only a start bar,
                // and 0 gives no bars.
                if (i == 0) {
                    barViews.Enqueue(Object.Instantiate(view.StartBarPrefab, view.Container));
                }
                else if (i == totalItems - 1) {
                    barViews.Enqueue(Object.Instantiate(view.EndBarPrefab, view.Container));
                }
                else {
                    barViews.Enqueue(Object.Instantiate(view.BarPrefab, view.Container));
                }
            }
        }
    }
}
