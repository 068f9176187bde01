/*
 * Handles one tap on the scene. It takes the first raycast hit that lies inside a SceneItem and
 * either collects that item or records a miss and shows a miss icon. Collecting plays a sound,
 * applies the score, counts the find in the session, starts the found animation and a tint flash,
 * advances the progress view and clears the item's hint. When every difference is found, it runs
 * the finish command. Execute needs the injected controllers, and Dispose kills the collect
 * sequence if one was started.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class PointerClickCommand : ICommand, IDisposable
    {
        /// <summary>
        /// Hits are checked in the order given, so the earliest hit that belongs to an item wins.
        /// </summary>
        private readonly IEnumerable<Transform> hits;
        private readonly Vector2 clickPosition;
        /// <summary>
        /// Kept so Dispose can stop the animation. It stays null when the tap was a miss.
        /// </summary>
        private Sequence collectItemSequence;
        private SceneCameras sceneCameras;

        public PointerClickCommand(IEnumerable<Transform> hits, Vector2 clickPosition)
        {
            this.clickPosition = clickPosition;
            this.hits = hits;
        }

        [Inject]
        public SpotTheDifferenceSceneController SpotTheDifferenceSceneController { private get; set; }
        [Inject]
        public SpotTheDifferenceUIController SpotTheDifferenceUIController { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }
        [Inject]
        public SpotTheDifferenceSession Session { private get; set; }
        [Inject]
        public SpotTheDifferenceSceneEffectOverlayController SceneEffectOverlayController { private get; set; }
        [Inject]
        public SpotTheDifferenceHintController HintController { private get; set; }
        [Inject]
        public ProgressViewController ProgressViewController { private get; set; }
        [Inject]
        public AudioService AudioService { private get; set; }

        public void Execute()
        {
            // The cameras are built on each tap from the scene's left camera and the UI canvas
            // camera, and are handed to the found animation.
            sceneCameras = new SceneCameras(SpotTheDifferenceSceneController.SceneRoot.LeftCamera,
                SpotTheDifferenceUIController.SceneRoot.Canvas.worldCamera
            );
            SceneItem item = FindSceneItem();
            TryToCollectItem(item);
        }

        /// <summary>
        /// A hit counts if it or any parent carries a SceneItem. With no hits, or none inside an
        /// item, the result is null and the tap is treated as a miss.
        /// </summary>
        private SceneItem FindSceneItem()
        {
            SceneItem item = null;
            foreach (var transform in hits)
            {
                item = transform.GetComponentInParent<SceneItem>();
                if (item != null)
                    break;
            }

            return item;
        }

        private void TryToCollectItem(SceneItem item)
        {
            if (item != null)
            {
                CollectItem(item);
                UpdateHints(item);
            }
            else
            {
                SceneScoring.MissedTouch();
                SpotTheDifferenceUIController.ShowMissedTouchIcon(clickPosition);
            }
        }

        private void CollectItem(SceneItem item)
        {
            PlaySound();
            // PlaySound runs before Session.Collect, so the sound is picked from the found count
            // as it was before this find.
            int totalScorePoints = SceneScoring.ApplyScore();
            Session.Collect();

            // The animation is injected before CreateTween so its scene controller property is set
            // when it reads the animation data.
            var animation = InjectionService.Inject(new DifferenceFoundAnimation(item, totalScorePoints,
                clickPosition, SpotTheDifferenceSceneController.SceneRoot.CollectItemAnimationData,
                SpotTheDifferenceUIController, SceneEffectOverlayController, sceneCameras
            )).CreateTween();


            // The whole item object is deactivated only after the animation completes.
            animation.OnComplete(() => { item.gameObject.SetActive(false); });


            Renderer itemRenderer = item.Item.GetComponent<Renderer>();
            itemRenderer.material = SpotTheDifferenceSceneController.GetFindItemMaterial();
            // From() makes the tint start at white and return to the material's own tint over 0.2
            // s, after a 0.2 s delay.
            itemRenderer.material.DOColor(Color.white, "_TintColor", .2f).SetDelay(.2f).From();


            collectItemSequence = DOTween.Sequence();
            collectItemSequence.Insert(0, animation);

            collectItemSequence.Play();

            ProgressViewController.CollectItem();
            // The finish check runs after the progress view update, and the finish command runs at
            // once in the same call.
            TryToFinishScene();
        }

        private void PlaySound()
        {
            // Example: a count of 0 gives offset 0, and a count of 13 gives 13 % 12 = 1. Offsets
            // cycle through 0 to 11, added to the first collect sound id.
            var nextCollectSfxId = Session.DifferencesFound % 12; // There are 12 different sounds
            var sfxId = (AudioId) ((int) AudioId.SpotTheDifferenceItemCollectedSfxStart + nextCollectSfxId);
            AudioService.PlaySFX(sfxId);
        }

        private void UpdateHints(SceneItem item)
        {
            // The found item's hint is removed first, then a cooldown starts if allowed, and any
            // shown hints are hidden.
            HintController.RemoveHint(item);
            if (HintController.CanCoolDown())
            {
                HintController.Cooldown();
            }

            HintController.HideHints();
        }

        private void TryToFinishScene()
        {
            if (Session.FoundAllItems())
            {
                InjectionService.Inject(new FinishSpotTheDifferenceSceneCommand()).Execute();
            }
        }

        /// <summary>
        /// Kill stops the collect sequence.
        /// </summary>
        public void Dispose()
        {
            if (collectItemSequence != null)
                collectItemSequence.Kill();
        }
    }
}
