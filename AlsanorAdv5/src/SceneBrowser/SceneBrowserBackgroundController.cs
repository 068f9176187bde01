using UnityEngine;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// Pans the background picture: a position of (0, 0) shows its bottom-left corner, (1, 1) its
    /// top-right one.
    /// </summary>
    public class SceneBrowserBackgroundController
    {
        private readonly SceneBrowserBackgroundView view;

        public SceneBrowserBackgroundController(SceneBrowserBackgroundView view)
        {
            this.view = view;
        }

        public void SetPosition(float x, float y)
        {
            var background = view.Background;
            var parent = background.parent as RectTransform;
            var overflow = parent == null ? Vector2.zero : background.rect.size - parent.rect.size;
            background.anchoredPosition = new Vector2(-Mathf.Max(0f, overflow.x) * x, -Mathf.Max(0f, overflow.y) * y);
        }
    }
}
