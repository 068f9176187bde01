namespace Alsanor.Adv5.Core
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The root of a popup scene. RootCanvasGroup fades the whole popup in and out, PopupPanel is
    /// the panel that grows from where the popup was opened; the sources name the roots of the
    /// popups this one may open on top of.
    /// </summary>
    public abstract class PopupSceneRoot<TSceneRoot, TSceneController> : SceneRoot<TSceneRoot, TSceneController>
        where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
        where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
    {
        public CanvasGroup RootCanvasGroup;
        public RectTransform PopupPanel;

        /// <summary>
        /// Popup roots that may be on top of the stack when this popup opens through
        /// PopupLoader.Load. Empty by default: the popup only opens on an empty stack.
        /// </summary>
        public virtual Type[] GetPopupSources()
        {
            return new Type[]
            {
                // override me
            };
        }
    }
}
