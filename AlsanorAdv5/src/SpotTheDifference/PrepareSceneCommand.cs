/*
 * Turns a loaded scene object into a playable board. It moves the scene under the game's scene
 * parent, swaps sprite shaders, hides every item and turns off its collider, wires touch input,
 * and sizes the board collider to the background. An item filter then picks visible items and
 * difference items. Visible items are displayed, while difference items get their collider back, a
 * random left or right layer, and a hint. The hide-all step comes before the filter steps, which
 * only re-show or re-enable the items they pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class PrepareSceneCommand : ICommand
    {
        /// <summary>
        /// Both fields are set at the start of Execute and used by the steps after it.
        /// </summary>
        private GameObject scene;
        private System.Random random;

        [Inject]
        public SpotTheDifferenceSceneController SpotTheDifferenceSceneController { private get; set; }

        [Inject]
        public SpotTheDifferenceSession Session { private get; set; }

        [Inject]
        public EventSystemService EventSystemService { private get; set; }

        [Inject]
        public SpotTheDifferenceSceneGestureController SceneGestureController { private get; set; }

        [Inject]
        public SpotTheDifferenceSceneEffectOverlayController SceneEffectOverlayController { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public SpotTheDifferenceHintController HintController { private get; set; }

        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }

        public void Execute()
        {
            // The scene root must already be loaded and active under this name, since
            // GameObject.Find returns null otherwise.
            scene = GameObject.Find(AssetBundleConstants.SceneRootName);
            // The random generator has no seed, so the side each difference appears on changes
            // from run to run. The item pool uses a seed taken from the scene index instead.
            random = new System.Random();
            
            ReparentScene(scene);
            ReplaceShaders(scene);
            HideAndDisableAllSceneItems(scene);
            SetupTouchInteraction();
            SetupCollider();
            SpotTheDifferenceItemFilter itemFilter = CreateItemFilter(scene);
            InitVisibleItems(itemFilter);
            InitDifferenceItems(itemFilter);
            InitHints(itemFilter);
        }

        private void InitHints(SpotTheDifferenceItemFilter itemFilter)
        {
            foreach (var differenceItem in itemFilter.DifferenceItems)
            {
                HintController.AddHint(differenceItem);
            }
        }

        private void ReparentScene(GameObject parent)
        {
            // SetupCollider later reads SceneParent's first child, so this reparenting has to come
            // first.
            parent.transform.SetParent(SpotTheDifferenceSceneController.SceneRoot.SceneParent);
        }

        private void ReplaceShaders(GameObject parent)
        {
            parent.ReplaceDefaultSpriteShader();
        }

        private void HideAndDisableAllSceneItems(GameObject parent)
        {
            // The true argument in GetAll includes inactive children, so hidden items are also
            // hidden and have their colliders disabled.
            List<SceneItem> sceneItems = GetAll<SceneItem>(parent);
            foreach (var item in sceneItems)
            {
                item.Hide();
                item.DisableCollider();
            }
        }

        private void SetupTouchInteraction()
        {
            // Touches are raycast through the left scene camera. The right scene camera and both
            // overlay cameras are passed as raycast-blocking cameras.
            List<Camera> raycastBlockingCameras = new List<Camera>
            {
                SpotTheDifferenceSceneController.SceneRoot.RightCamera,
                SceneEffectOverlayController.SceneRoot.LeftCamera,
                SceneEffectOverlayController.SceneRoot.RightCamera,
            };

            SpotTheDifferenceSceneController.SetupTouchInteraction();
            SceneGestureController.Init(
                SpotTheDifferenceSceneController.SceneRoot.LeftCamera,
                raycastBlockingCameras,
                EventSystemService
            );
        }

        private void SetupCollider()
        {
            // This step expects the scene to be the first child of SceneParent, with a direct
            // child named "background"; Transform.Find returns null when no such child exists.
            Transform background = SpotTheDifferenceSceneController.SceneRoot.SceneParent.GetChild(0).Find("background");
            SpriteRenderer backgroundImage = background.GetComponent<SpriteRenderer>();

            float widthOfSprite = backgroundImage.bounds.size.x;
            float heightOfSprite = backgroundImage.bounds.size.y;

            SpotTheDifferenceSceneController.SceneRoot.Collider.size = new Vector2(widthOfSprite, heightOfSprite);
            // The offset is half of SceneConstants.SceneSize; for example, a 20 by 10 size gives
            // an offset of (10, 5).
            SpotTheDifferenceSceneController.SceneRoot.Collider.offset = new Vector2(SceneConstants.SceneSize.x / 2f, SceneConstants.SceneSize.y / 2f);
        }

        private SpotTheDifferenceItemFilter CreateItemFilter(GameObject parent)
        {
            List<HiddenObjectSceneItem> items = GetAll<HiddenObjectSceneItem>(parent);
            // The filter receives every HiddenObjectSceneItem, the tier config and a seed, and
            // splits them into visible and difference items.
            return InjectionService.Inject(new SpotTheDifferenceItemFilter(items, Session.TierConfig, GetItemPoolSeed()));
        }

        private int GetItemPoolSeed()
        {
            // The seed is the scene's index from the config service, so it stays the same for a
            // given scene.
            return SceneConfigService.GetSceneIndex(Session.SceneConfig);
        }

        private List<T> GetAll<T>(GameObject parent)
        {
            return parent.transform.GetComponentsInChildren<T>(true).ToList();
        }

        private void InitVisibleItems(SpotTheDifferenceItemFilter filter)
        {
            foreach (HiddenObjectSceneItem item in filter.VisibleItems)
            {
                item.Display();
            }
        }

        private void InitDifferenceItems(SpotTheDifferenceItemFilter filter)
        {
            foreach (HiddenObjectSceneItem item in filter.DifferenceItems)
            {
                item.EnableCollider();
                MakeDifference(item);
            }
        }

        private void MakeDifference(SceneItem item)
        {
            // Next(2) returns 0 or 1; 0 puts the difference on the left layer and 1 on the right.
            // The item and its cast always share one layer.
            int randomInt = random.Next(2);

            if (randomInt == 0)
            {
                item.Item.layer = LayerConstants.DifferenceLeft.ToInt();
                item.Cast.layer = LayerConstants.DifferenceLeft.ToInt();
            }
            else
            {
                item.Item.layer = LayerConstants.DifferenceRight.ToInt();
                item.Cast.layer = LayerConstants.DifferenceRight.ToInt();
            }
        }
    }
}
