/*
 * This class handles one tap in the time-attack scene. Execute pairs the scene and UI cameras,
 * then takes the first hit transform that has a SceneItem in its parents. If that item is among
 * the session's current targets it is collected; otherwise a miss is scored and a miss icon is
 * shown at the tap. Collecting updates the session, score, bonus bar, name bar, progress and
 * hints, and swaps in new targets when the session allows. The round-end command runs from the
 * collect animation's completion once every item is found.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Core.UI;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.TimeAttack
{
    /// <summary>
    /// The class is built per tap from the raycast hits and the screen position, and its [Inject]
    /// properties must be filled before Execute is called.
    /// </summary>
    public class PointerClickCommand
    {
        /// <summary>
        /// Order matters here: the first hit whose parents contain a SceneItem wins, and later hits
        /// are ignored.
        /// </summary>
        private readonly IEnumerable<Transform> hits;
        private readonly Vector2 clickPosition;
        private SceneCameras cameras;

        public PointerClickCommand(IEnumerable<Transform> hits, Vector2 clickPosition)
        {
            this.clickPosition = clickPosition;
            this.hits = hits;
        }

        [Inject]
        public TimeAttackSceneController TimeAttackSceneController { private get; set; }
        [Inject]
        public TimeAttackUIController TimeAttackUIController { private get; set; }
        [Inject]
        public ItemNameBarViewController ItemNameBarViewController { private get; set; }
        [Inject]
        public TimeAttackSession Session { private get; set; }
        [Inject]
        public SceneEffectOverlayController SceneEffectOverlayController { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public ProgressViewController ProgressViewController { private get; set; }
        [Inject]
        public TimeAttackHintController HintController { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }
        [Inject]
        public BonusBarViewController BonusBarViewController { private get; set; }

        public void Execute()
        {
            this.cameras = new SceneCameras(this.TimeAttackSceneController.SceneRoot.Camera, this.TimeAttackUIController.SceneRoot.Canvas.worldCamera);
            var item = FindSceneItem();
            TryToCollectItem(item);
        }

        /// <summary>
        /// This returns null when no hit belongs to a SceneItem, which TryToCollectItem treats as a
        /// miss.
        /// </summary>
        private SceneItem FindSceneItem()
        {
            SceneItem item = null;
            foreach (var hit in hits)
            {
                item = hit.GetComponentInParent<SceneItem>();
                if (item != null)
                {
                    break;
                }
            }
            return item;
        }

        private void TryToCollectItem(SceneItem item)
        {
            // A SceneItem that is not a current target also counts as a miss, so tapping a valid
            // but not-yet-asked item costs accuracy.
            if (item != null && Session.CurrentItems.Contains(item))
            {
                Collect(item);
            }
            else
            {
                this.SceneScoring.MissedTouch();
                this.TimeAttackUIController.ShowMissedTouchIcon(clickPosition);
            }
        }

        /// <summary>
        /// Session.Collect runs first, so the FoundAllItems checks in AnimateItem already count
        /// this item. The swap comes last, so it sees the updated current items.
        /// </summary>
        private void Collect(SceneItem item)
        {
            Session.Collect(item);
            var score = this.SceneScoring.ApplyScore(item);
            this.BonusBarViewController.IncreaseBonus();
            AnimateItem(item, score);
            this.ItemNameBarViewController.Collect(item);
            ProgressViewController.CollectItem();
            UpdateHints(item);
            if (Session.CanSwap())
            {
                Swap();
            }
        }

        private void AnimateItem(SceneItem item, int score)
        {
            // Scoring finishes at the tap on the last item, before the animation plays. The finish
            // popup waits for the tween to end.
            if (Session.FoundAllItems())
            {
                this.SceneScoring.Finish();
            }
            var collectAnimation = new CollectItemAnimation(
                item,
                score,
                clickPosition,
                this.TimeAttackSceneController.SceneRoot.CollectItemAnimationData,
                this.TimeAttackUIController,
                SceneEffectOverlayController,
                cameras);

            // When the tween completes, the item is hidden. If the round is done,
            // FinishTimeAttackCommand runs with its dependencies injected.
            InjectionService.Inject(collectAnimation).CreateTween().OnComplete(() => {
                item.gameObject.SetActive(false);
                if (Session.FoundAllItems())
                {
                    InjectionService.Inject(new FinishTimeAttackCommand()).Execute();
                }
            });

            // The material is replaced, and then _TintColor tweens from white to its current value
            // over 0.2 seconds after a 0.2-second delay.
            item.Item.GetComponent<Renderer>().material = this.TimeAttackSceneController.GetFindItemMaterial();
            item.Item.GetComponent<Renderer>().material.DOColor(Color.white, "_TintColor", 0.2f).SetDelay(0.2f).From();
        }

        /// <summary>
        /// PickNextItems changes Session.CurrentItems. The name bar and the hints are then
        /// refreshed from that new set.
        /// </summary>
        private void Swap()
        {
            Session.PickNextItems();
            this.ItemNameBarViewController.Swap(Session.CurrentItems);
            foreach (var item in Session.CurrentItems)
            {
                HintController.AddHint(item);
            }
        }

        /// <summary>
        /// The collected item always loses its hint. If it was the item being hinted, the hint
        /// cooldown starts when allowed and all hints are hidden.
        /// </summary>
        private void UpdateHints(SceneItem item)
        {
            HintController.RemoveHint(item);
            if (HintController.ItemToHint == item)
            {
                if (HintController.CanCoolDown())
                {
                    HintController.Cooldown();
                }
                HintController.HideHints();
            }
        }
    }
}
