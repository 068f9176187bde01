/*
 * Shows a shop item preview inside an IsoItemUIView. Loading first downloads the item's asset
 * bundle when the sprite registry lacks it, with a fill-bar progress view. After one frame it
 * builds either a connectable grid (Instant shop category) or a single image with an optional
 * first animation frame and ground tile. It then fits the container to its parent and fades it in.
 * Desaturation is copied each frame from view.Desaturation through Update, which the view calls
 * via OnUpdate. Setting the cached value to -1 makes the next Update reapply it to every part.
 */
using System.Collections;
using DG.Tweening;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Shared
{
    public class IsoItemUIController : System.IDisposable
    {
        /// <summary>
        /// Upper bound on the container scale before ScaleMultiplier is applied; with
        /// ScaleMultiplier 0.5 the cap becomes 0.7.
        /// </summary>
        private const float MaxScaleValue = 1.4f;
        [Inject] public IsoItemSpriteRegistry IsoItemSpriteRegistry { protected get; set; }
        [Inject] public IslandIsoItemDownloader IsoItemDownloader { private get; set; }
        [Inject] public ClientConfigService ClientConfigService { private get; set; }

        private readonly IsoItemUIView view;
        /// <summary>
        /// Last desaturation pushed to the images; -1 makes the next Update see a change unless
        /// view.Desaturation itself equals -1.
        /// </summary>
        private float cachedDesaturationValue = -1f;

        private readonly IsoItemUIConnectableController connectableController;
        private readonly IsoItemUIGroundController groundController;
        /// <summary>
        /// Only Init stores its chain here; InitAsync disposes a previous one but does not store
        /// its own.
        /// </summary>
        private Future loadingFuture;
        private LoadingProgressView loadingProgressView;
        /// <summary>
        /// Only read by ApplyScale at the end of a load, so it must be set before the load finishes
        /// to affect that load.
        /// </summary>
        public float ScaleMultiplier = 1f;

        /// <summary>
        /// Invoked once at the end of each load chain; Dispose resets it to a no-op.
        /// </summary>
        public System.Action OnImageLoadedAction = () => { };

        /// <summary>
        /// The item image and the connectable grid stay hidden until DisplayItem picks one of them;
        /// any Image on the view's root object is removed.
        /// </summary>
        public IsoItemUIController(IsoItemUIView view)
        {
            this.view = view;

            view.IsoItemUIConnectableView.gameObject.SetActive(false);
            view.ItemImage.gameObject.SetActive(false);
            view.gameObject.RemoveComponentSafe(typeof(Image));

            connectableController = new IsoItemUIConnectableController(view.IsoItemUIConnectableView);
            groundController = new IsoItemUIGroundController(view.groundView);
        }

        /// <summary>
        /// Same chain as Init but returned unstarted, so the caller runs or yields on it and owns
        /// its lifetime.
        /// </summary>
        public IEnumerator InitAsync(IsoItemConfig config)
        {
            Reset();
            // Replacing OnUpdate before subscribing drops any Update handler from an earlier init,
            // so repeated inits never stack handlers.
            view.OnUpdate = () => { };
            view.OnUpdate += Update;

            // Stops a load started by an earlier Init so its DisplayItem cannot overwrite the item
            // being loaded now.
            loadingFuture.SafeDispose();
            return LoadShopAssets(config)
                .ContinueWith(() => AwaitConstants.WaitForEndOfFrame)
                .ContinueWith(() => DisplayItem(config))
                .ContinueWith(() => OnImageLoaded());
        }

        /// <summary>
        /// Fire-and-forget variant: StartAndCatch starts the chain, and the kept Future lets a
        /// later Init or Dispose stop it.
        /// </summary>
        public void Init(IsoItemConfig config)
        {
            Reset();
            view.OnUpdate = () => { };
            view.OnUpdate += Update;

            loadingFuture.SafeDispose();
            loadingFuture = LoadShopAssets(config)
                .ContinueWith(() => AwaitConstants.WaitForEndOfFrame)
                .ContinueWith(() => DisplayItem(config))
                .ContinueWith(() => OnImageLoaded())
                .StartAndCatch();
        }

        private void Reset()
        {
            cachedDesaturationValue = -1f;
            connectableController.Reset();
            groundController.SetActive(false);

            // Alpha 0 keeps the item invisible until OnImageLoaded fades the container in.
            view.ItemContainer.alpha = 0f;
            view.AnimationImage.SafeHideAndRemoveSpriteReference();
        }

        /// <summary>
        /// Does work only when view.Desaturation changed. The white overlay scales with it:
        /// desaturation 1 gives intensity 0.2, and 0 gives none.
        /// </summary>
        private void Update()
        {
            if (view.Desaturation == cachedDesaturationValue)
            {
                return;
            }

            cachedDesaturationValue = view.Desaturation;

            view.ItemImage.desaturation = cachedDesaturationValue;
            groundController.desaturation = cachedDesaturationValue;
            connectableController.desaturation = cachedDesaturationValue;

            view.ItemImage.overlayColor = Color.white;
            view.ItemImage.overlayIntensity = 0.2f * cachedDesaturationValue;

            // AnimationImage exists only after AddFirstAnimationFrame has created it once.
            if (view.AnimationImage != null)
            {
                view.AnimationImage.desaturation = cachedDesaturationValue;
                view.AnimationImage.overlayColor = Color.white;
                view.AnimationImage.overlayIntensity = 0.2f * cachedDesaturationValue;
            }
        }

        private void DisplayItem(IsoItemConfig config)
        {
            // Instant shop buildings need to be rendered as a grid
            if (config.ShopCategory == ShopCategory.Instant)
            {
                view.ItemImage.gameObject.SetActive(false);
                view.IsoItemUIConnectableView.gameObject.SetActive(true);
                groundController.SetActive(false);

                GetConnectableImages(config);
            }
            else
            {
                connectableController.SafeDispose();
                view.IsoItemUIConnectableView.gameObject.SetActive(false);
                view.ItemImage.gameObject.SetActive(true);

                SetSingleShopImage(config);
            }
        }

        /// <summary>
        /// Connectable items ask the registry for three variants by mask: 8 for horizontal, 6 for
        /// vertical, 1 for single. Other items reuse their own sprite in all three slots. Both
        /// paths take the ground from GroundTileId, and UpdateLayout runs only after all sprites
        /// are set.
        /// </summary>
        private void GetConnectableImages(IsoItemConfig config)
        {
            if (config.Behaviour.IsConnectable)
            {
                var horiz = IsoItemSpriteRegistry.GetConnectable(config, 1 << 3);
                var vert = IsoItemSpriteRegistry.GetConnectable(config, (1 << 1) | (1 << 2));
                var single = IsoItemSpriteRegistry.GetConnectable(config, 1 << 0);

                connectableController.Set(horiz, vert, single);

                var ground = IsoItemSpriteRegistry.GetSprite(config.GroundTileId);
                connectableController.SetGround(ground);
            }
            else
            {
                var single = IsoItemSpriteRegistry.GetSprite(config.Id);
                var ground = IsoItemSpriteRegistry.GetSprite(config.GroundTileId);

                connectableController.Set(single, single, single);
                connectableController.SetGround(ground);
            }

            connectableController.UpdateLayout();
        }

        /// <summary>
        /// When the registry already holds the config, an empty coroutine is returned and no
        /// progress view appears. Otherwise the bar is reset to 0 and shown, and each progress
        /// report tweens its fill over 0.1 s until OnImageLoaded hides it.
        /// </summary>
        private IEnumerator LoadShopAssets(IsoItemConfig config)
        {
            if (IsoItemSpriteRegistry.Contains(config))
            {
                return Coroutines.Coroutines.Empty();
            }

            loadingProgressView = GetLoadingProgress();
            var downloadMonitor = new DownloadMonitor();
            downloadMonitor.OnProgress +=
                (bundle, progress) => { loadingProgressView.ProgressImage.DOFillAmount(progress, 0.1f); };
            loadingProgressView.gameObject.SetActive(true);
            loadingProgressView.ProgressImage.fillAmount = 0f;

            return IsoItemDownloader.DownloadAssetBundle(config.Id, 1, downloadMonitor);
        }

        /// <summary>
        /// Reuses the cached view, then a child of the item view, and only then instantiates the
        /// prefab at the view's origin.
        /// </summary>
        private LoadingProgressView GetLoadingProgress()
        {
            if (loadingProgressView == null)
            {
                loadingProgressView = view.GetComponentInChildren<LoadingProgressView>();
            }

            if (loadingProgressView == null)
            {
                loadingProgressView = Object.Instantiate(view.LoadingProgressPrefab, view.transform);
                loadingProgressView.transform.localPosition = Vector3.zero;
            }

            return loadingProgressView;
        }

        /// <summary>
        /// isNothing is true exactly when GetShopSpriteNothing returned a sprite; that sprite is
        /// then shown alone, without animation frame or ground. Otherwise the shop image is shown
        /// with both.
        /// </summary>
        private void SetSingleShopImage(IsoItemConfig config)
        {
            Sprite image = IsoItemSpriteRegistry.GetShopSpriteNothing(config);
            bool isNothing = image != null;
            if (!isNothing)
            {
                image = IsoItemSpriteRegistry.GetShopImage(config);
            }

            ShowItemLayer(image);

            if (!isNothing)
            {
                AddFirstAnimationFrame(config);
                ShowGroundLayer(config);
            }
        }

        private void ShowItemLayer(Sprite sprite)
        {
            view.ItemImage.sprite = sprite;
            // Native size and pivot are set first because the ground and the animation frame copy
            // ItemImage's localPosition afterwards.
            view.ItemImage.SetNativeSize();
            view.ItemImage.ApplyPivot();
        }

        private void ShowGroundLayer(IsoItemConfig config)
        {
            var groundSprite = IsoItemSpriteRegistry.GetGroundTile(config);

            groundController.SetLocalPosition(view.ItemImage.transform.localPosition);
            groundController.SetGroundSprite(groundSprite);
            groundController.SetItemSize(config.Size);
            groundController.SetActive(true);
        }

        /// <summary>
        /// Returns early when the registry has no frame. The frame object is created once under
        /// ItemContainer, so it fades and scales with the item, and it is reused by later loads.
        /// </summary>
        private void AddFirstAnimationFrame(IsoItemConfig config)
        {
            Sprite sprite = IsoItemSpriteRegistry.GetFirstAnimationFrame(config);
            if (sprite == null) return;

            if (view.AnimationImage == null)
            {
                var animationImage = new GameObject("animation_frame",
                    typeof(RectTransform),
                    typeof(ColorFxImage));
                animationImage.transform.SetParent(view.ItemContainer.transform);
                view.AnimationImage = animationImage.GetComponent<ColorFxImage>();
            }

            view.AnimationImage.sprite = sprite;
            view.AnimationImage.SetNativeSize();
            view.AnimationImage.ApplyPivot();
            view.AnimationImage.transform.localScale = Vector3.one;
            view.AnimationImage.transform.localPosition = view.ItemImage.transform.localPosition;
            view.AnimationImage.gameObject.SetActive(true);

            // The pivot used for the animation can be different then for the itemImage. So we need to re-apply the
            // assigned desaturation. Otherwise the animation runs colored over the grey only image.
            ForceApplyDesaturation();
        }

        private float MaxScaleFactor => MaxScaleValue * ScaleMultiplier;

        /// <summary>
        /// Centers the container on its children, then fits it to the parent using
        /// min(parentW/contentW, parentH/contentH), capped by MaxScaleFactor. For example, a
        /// 200x300 parent and 100x100 content give min(2, 3) = 2, capped to 1.4. A zero content
        /// size yields infinity, which the cap turns into MaxScaleFactor.
        /// </summary>
        private void ApplyScale()
        {
            var contentRect = view.ItemContainer.transform as RectTransform;
            var parentRect = contentRect.parent as RectTransform;

            contentRect.CenterOnChildren();

            //determine scale of container relative to parent
            var scale = Mathf.Min(parentRect.sizeDelta.x / contentRect.sizeDelta.x,
                parentRect.sizeDelta.y / contentRect.sizeDelta.y);
            contentRect.transform.localScale = Vector3.one * Mathf.Min(scale, MaxScaleFactor);
        }

        private void OnImageLoaded()
        {
            if (loadingProgressView != null)
            {
                loadingProgressView.gameObject.SetActive(false);
            }

            ApplyScale();
            // New sprites were assigned, so the next Update must push the desaturation again.
            ForceApplyDesaturation();

            //do a fade-in
            view.ItemContainer.DOFade(1f, 0.20f);

            OnImageLoadedAction.SafeInvoke();
        }

        private void ForceApplyDesaturation()
        {
            cachedDesaturationValue = -1f;
        }

        /// <summary>
        /// Clearing OnUpdate stops the view from calling into this controller after disposal.
        /// </summary>
        public void Dispose()
        {
            view.AnimationImage.SafeHideAndRemoveSpriteReference();
            view.ItemImage.SafeHideAndRemoveSpriteReference();
            groundController.SafeDispose();
            loadingFuture.SafeDispose();

            view.OnUpdate = () => { };
            OnImageLoadedAction = () => { };
        }
    }
}
