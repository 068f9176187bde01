/*
 * Builds a DOTween sequence that shows a chest sprite at a world point, punches its scale, flies
 * it to the drawer and plays the drawer's arrival, destroying the chest when the sequence
 * completes. The injected controllers and services must be set before CreateTween runs. Timing and
 * easing come from the scene root's SpawnChestAnimationData.
 */
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
    public class SpawnGiftAnimation
    {
        [Inject]
        public HiddenObjectSceneController HiddenObjectSceneController { private get; set; }

        [Inject]
        public HiddenObjectUIController HiddenObjectUIController { private get; set; }

        [Inject]
        public DrawerViewController DrawerViewController { private get; set; }

        [Inject]
        public SceneEffectOverlayController SceneEffectOverlayController { private get; set; }

        [Inject]
        public SpriteLibraryService SpriteLibraryService { private get; set; }

        private readonly string spriteName;
        private readonly Vector2 origin;

        public SpawnGiftAnimation(string spriteName, Vector2 origin)
        {
            this.spriteName = spriteName;
            this.origin = origin;
        }

        public Tween CreateTween()
        {
            var animationData = HiddenObjectSceneController.SceneRoot.SpawnChestAnimationData;

            var chestEndPosition = DrawerViewController.GetWorldPosition();
            var chest = CreateChest(origin);

            var sequence = DOTween.Sequence();
            sequence.AppendInterval(animationData.StartDelay);
            sequence.AppendCallback(() => chest.gameObject.SetActive(true));
            sequence.Append(
                chest.transform.DOPunchScale(chest.transform.localScale * animationData.InPunchScale,
                    animationData.InPunchScaleDuration, 1));
            sequence.Append(
                chest.transform.DOMoveX(chestEndPosition.x, animationData.MoveDuration)
                     .SetEase(animationData.MoveXEaseType));
            // Join runs the Y move alongside the X move, so separate eases can bend the flight
            // path.
            sequence.Join(
                chest.transform.DOMoveY(chestEndPosition.y, animationData.MoveDuration)
                     .SetEase(animationData.MoveYEaseType));
            sequence.Append(DrawerViewController.PlayChestArrival(animationData.OutScaleDuration));
            var sprite = SpriteLibraryService.GetSprite(spriteName);
            var drawerAnimation = DrawerViewController.CreateDrawerAnimation(sprite, animationData.MoveDuration,
                animationData.DrawerIdleDuration);
            // Inserted at an absolute time rather than appended, so the drawer animation overlaps
            // the flight; with the defaults it starts at 0.2 + 0.2 = 0.4 s, just as the move
            // begins.
            sequence.Insert(animationData.StartDelay + animationData.InPunchScaleDuration, drawerAnimation);
            sequence.OnComplete(() => { MonoBehaviour.Destroy(chest); });
            return sequence;
        }

        private GameObject CreateChest(Vector2 position)
        {
            var chestPrefab = HiddenObjectUIController.SceneRoot.ChestPrefab.gameObject;
            var chest = MonoBehaviour.Instantiate(chestPrefab);
            chest.transform.localScale = chestPrefab.transform.localScale;
            chest.transform.position = position;
            // Stays hidden until the sequence's callback activates it after StartDelay.
            chest.gameObject.SetActive(false);
            chest.GetComponent<SpriteRenderer>().sprite = SpriteLibraryService.GetSprite(spriteName);
            SceneEffectOverlayController.RenderWithEffectOverlayCamera(chest);
            return chest;
        }
    }
}
