/*
 * This command readies a freshly loaded time-attack scene in a fixed order. It finds the scene
 * root by name and selects the items to find with the session's difficulty config while the root
 * is still untouched. It then moves the root under the controller's scene parent, swaps sprite
 * shaders and sets the camera size and blur. The selected items are registered with the session,
 * name bar and hints, scoring is initialised with the round duration, touch input is enabled, and
 * the tap collider is sized to the background.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeAttack
{
    public class PrepareSceneCommand : ICommand
    {
        [Inject]
        public TimeAttackSceneController TimeAttackSceneController { get; private set; }
        [Inject]
        public EventSystemService EventSystemService { private get; set; }
        [Inject]
        public HiddenObjectSceneGestureController SceneGestureController { private get; set; }
        [Inject]
        public TimeAttackSession Session { private get; set; }
        [Inject]
        public ItemNameBarViewController ItemNameBarViewController { private get; set; }
        [Inject]
        public TimeAttackHintController HintController { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }
        [Inject]
        public TimeAttackConfigService TimeAttackConfigService { private get; set; }

        public void Execute()
        {
            // GameObject.Find returns null when no object has this name, and every following step
            // would then throw.
            var scene = GameObject.Find(AssetBundleConstants.SceneRootName);
            var itemsToFind = DetermineItemsToFind(scene);
            ReparentScene(scene);
            ReplaceShaders(scene);
            SetupCameras();
            SetupItems(itemsToFind);
            SetupScoring();
            SetupTouchInteraction();
            SetupCollider();
        }

        private List<HiddenObjectSceneItem> DetermineItemsToFind(GameObject scene)
        {
            var filter = new TimeAttackItemFilter(scene);
            return filter.CurrentItems(Session.DifficultyConfig);
        }

        private void ReparentScene(GameObject parent)
        {
            // Passing true keeps the scene's world position while it changes parent.
            parent.transform.SetParent(this.TimeAttackSceneController.SceneRoot.SceneParent, true);
        }

        private void ReplaceShaders(GameObject parent)
        {
            parent.ReplaceDefaultSpriteShader();
        }

        private void SetupCameras()
        {
            this.TimeAttackSceneController.SetCameraSizeAndInitBlur();
        }

        private void SetupItems(List<HiddenObjectSceneItem> itemsToFind)
        {
            // The name bar and the hints are fed Session.CurrentItems rather than the full
            // itemsToFind list.
            Session.AddItems(itemsToFind);
            this.ItemNameBarViewController.Display(Session.CurrentItems);

            foreach (var item in Session.CurrentItems)
            {
                HintController.AddHint(item);
            }
        }

        private void SetupScoring()
        {
            // The config's RoundDuration is in seconds, so a value of 90 becomes a 1:30 TimeSpan
            // for scoring.
            var roundDurationSeconds = TimeAttackConfigService.GeneralConfig().RoundDuration;
            this.SceneScoring.Init(Session.BonusConfig, TimeSpan.FromSeconds((double)roundDurationSeconds));
        }

        private void SetupTouchInteraction()
        {
            this.TimeAttackSceneController.SetupTouchInteraction();
            // The empty list is passed for the extra cameras argument of the gesture controller.
            SceneGestureController.Init(this.TimeAttackSceneController.SceneRoot.Camera, new List<Camera>(), EventSystemService);
        }

        private void SetupCollider()
        {
            // This expects the scene parent's first child to hold a child named "background". If
            // it is missing, Find returns null and GetComponent throws.
            var background = this.TimeAttackSceneController.SceneRoot.SceneParent.GetChild(0).Find("background");
            var backgroundRenderer = background.GetComponent<SpriteRenderer>();
            // The collider takes the background's world bounds. Its offset is half the scene size,
            // so with a SceneSize of 2048 by 1536 it is offset by 1024 and 768.
            this.TimeAttackSceneController.SceneRoot.Collider.size = new Vector2(backgroundRenderer.bounds.size.x, backgroundRenderer.bounds.size.y);
            this.TimeAttackSceneController.SceneRoot.Collider.offset = new Vector2(SceneConstants.SceneSize.x / 2, SceneConstants.SceneSize.y / 2);
        }
    }
}
