using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandUI
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    /// <summary>
    /// The browser build's button that switches between full screen and window. It is enabled on
    /// the WebGL player only; a tap flips the mode and shows the sprite of the mode a next tap
    /// leads to.
    /// </summary>
    public class FullscreenButtonViewController : IIslandButtonController
    {
        private FullscreenButtonView view;

        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Whether the game runs in full screen, as last switched by this button.
        /// </summary>
        public bool IsFullscreen { get; private set; }

        public void Init(FullscreenButtonView view)
        {
            this.view = view;
            view.TouchInteractionReceiver.OnPointerClickAction.AddListener(OnClick);
            UpdateSprite();
            SetEnabled(Application.platform == RuntimePlatform.WebGLPlayer);
        }

        public Future<object> Show()
        {
            view.gameObject.SetActive(IsEnabled);
            return Coroutines.Start(Coroutines.Empty());
        }

        public Future<object> Hide()
        {
            view.gameObject.SetActive(false);
            return Coroutines.Start(Coroutines.Empty());
        }

        public Future<object> SetEnabled(bool value)
        {
            IsEnabled = value;
            return value ? Show() : Hide();
        }

        public void Refresh()
        {
            UpdateSprite();
        }

        public void Dispose()
        {
            if (view != null)
            {
                view.TouchInteractionReceiver.OnPointerClickAction.RemoveListener(OnClick);
            }
        }

        private void OnClick(PointerEventData eventData)
        {
            IsFullscreen = !IsFullscreen;
            UpdateSprite();
        }

        private void UpdateSprite()
        {
            view.ButtonImage.sprite = IsFullscreen ? view.WindowSprite : view.FullscreenSprite;
        }
    }
}
