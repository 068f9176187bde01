/*
 * Base scene-root component that lazily finds and caches the first child Canvas. Its virtual hooks
 * supply the controller and the sub-scene type lists, which are empty unless a subclass overrides
 * them.
 */
namespace Alsanor.Adv5.Core
{
    using System;
    using Alsanor.Adv5.Core;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class SceneRoot : MonoBehaviour
    {
        Canvas canvas;
        public Canvas Canvas
        {
            get
            {
                // Unity's null check also repeats the search after the cached canvas is destroyed;
                // while none exists, every read searches again.
                if (canvas == null)
                {
                    canvas = GetComponentInChildren<Canvas>();
                }

                return canvas;
            }
        }

        public virtual ISceneController GetController()
        {
            throw new NotImplementedException();
        }

        public virtual Type[] GetSubScenes()
        {
            return new Type[]
            {
                // override me
            };
        }

        public virtual Type[] GetDeferredSubScenes()
        {
            return new Type[]
            {
                // override me
            };
        }
    }
}
