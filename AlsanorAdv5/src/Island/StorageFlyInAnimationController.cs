/*
 * Animates an iso item flying from its world position into the storage UI. Init supplies the spawn
 * pool and the doober prefab. AnimateTo spawns a pooled copy, sizes it to match the world view and
 * places it at the world position converted into the pool's local space. It returns a sequence
 * that moves the copy to the target, shrinks it to scale 1 and despawns it when complete.
 */
using System.Linq;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StorageFlyInAnimationController
    {
        SpawnPool         pool;
        IsoItemDooberView prefab;

        [Inject] public IsoItemSpriteRegistry    IsoItemSpriteRegistry   { private get; set; }
        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }
        [Inject] public UICameraService          UiCameraService { private get; set; }

        public void Init(SpawnPool pool, IsoItemDooberView dooberViewPrefab)
        {
            this.pool = pool;
            this.prefab = dooberViewPrefab;
        }

        public Sequence AnimateTo(IsoItemState isoItem, Vector3 spawnPosition, Vector2 localTargetPosition, float duration)
        {
            IsoItemDooberView dooberView = CreateDooberView(isoItem);
            var uiToWorldScale = CalculateUiToWorldScale(dooberView);
            
            dooberView.transform.localScale    = Vector2.one * uiToWorldScale;
            // The pivot correction is scaled too, so the copy's center rather than its pivot lands
            // on the world position.
            dooberView.transform.localPosition = WorldViewToUiPosition(spawnPosition) - dooberView.Item.GetCenterToPivot() * uiToWorldScale;
            
            var sequence = DOTween.Sequence();
            // X and Y use different eases, quad and cubic, which bends the flight into a curve
            // instead of a straight line.
            sequence.Append(dooberView.transform.DOLocalMoveX(localTargetPosition.x, duration).SetEase(Ease.OutQuad));
            sequence.Join(dooberView.transform.DOLocalMoveY(localTargetPosition.y, duration).SetEase(Ease.OutCubic));
            sequence.Join(dooberView.transform.DOScale(1, duration));
            // The copy goes back to the pool only when the sequence completes.
            sequence.OnComplete(() => pool.Despawn(dooberView));
            return sequence;
        }

        IsoItemDooberView CreateDooberView(IsoItemState isoItem)
        {
            var dooberView = pool.Spawn(prefab);
            dooberView.gameObject.SetActive(true);

            dooberView.Item.sprite = IsoItemSpriteRegistry.GetSprite(isoItem, true);
            var animations = IsoItemSpriteRegistry.GetAnimationFrames(isoItem);

            if (!animations.IsNullOrEmpty())
            {
                dooberView.Animation.gameObject.SetActive(true);

                dooberView.Animation.sprite = animations.First();
                dooberView.Animation.SetNativeSize();
                dooberView.Animation.ApplyPivot();
                dooberView.Animation.transform.localScale = Vector2.one * dooberView.Item.GetSpriteScale();
                // Unlike the drag preview, the animation frame sits at the item's center-to-pivot
                // offset rather than at zero.
                dooberView.Animation.transform.localPosition = dooberView.Item.GetCenterToPivot();
            }
            else
            {
                dooberView.Animation.gameObject.SetActive(false);
            }

            return dooberView;
        }

        float CalculateUiToWorldScale(IsoItemDooberView dooberView)
        {
            // Canvas units per world unit, divided by the item's sprite scale: pool height / (2 ×
            // orthographicSize × spriteScale). Example: height 1080, size 10 and sprite scale 2
            // give 1080 / 40 = 27.
            return ((RectTransform) pool.transform).rect.height / (IslandIsometryController.SceneRoot.IsoCamera.orthographicSize * 2 * dooberView.Item.GetSpriteScale());
        }

        Vector2 WorldViewToUiPosition(Vector3 worldStartPosition)
        {
            // The world point goes to screen space through the iso camera, then to a local point
            // in the pool rectangle through the UI camera.
            Vector2 screenStartPosition = IslandIsometryController.SceneRoot.IsoCamera.WorldToScreenPoint(worldStartPosition);
            
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform) pool.transform, screenStartPosition, UiCameraService.UICamera, out localPoint);
            return localPoint;
        }
    }
}
