namespace Alsanor.Adv5.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Alsanor.Coroutines;
    using NLog;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Opens popups through the SceneLoader and keeps the stack of open popups, the last opened on
    /// top. A popup opens with Load only on an empty stack or on top of one of its popup sources;
    /// ForceLoad opens it on top of anything. Every change of the top is told to the stack
    /// listeners with the controller type of the new top (null when the stack is empty).
    /// </summary>
    public class PopupLoader
    {
        private static readonly Log log = Log.Logger<PopupLoader>();

        private sealed class PopupEntry
        {
            public Type RootType;
            public ISceneController Controller;
        }

        private readonly List<PopupEntry> stack = new List<PopupEntry>();
        private readonly List<IPopupStackListener> listeners = new List<IPopupStackListener>();

        /// <summary>
        /// Hidden popups to dispose once no popup is open: until then a command may show a closed
        /// popup again through its bound controller (the club's profile after the club's edit); a
        /// new opening of the popup loads it anew.
        /// </summary>
        private readonly List<ISceneController> closed = new List<ISceneController>();

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        /// <summary>
        /// Opens the popup and runs initMethod on its controller, then its Init unless initMethod
        /// ran it or showed the popup; the result is false (and nothing
        /// opens) when a popup that is not one of its sources is on top of the stack. With
        /// destroyOnHide the popup's scene is unloaded once it has hidden and no popup is open, else
        /// it stays loaded for the next opening.
        /// </summary>
        public IEnumerator<bool> Load<TSceneRoot, TSceneController>(bool destroyOnHide, Func<TSceneController, IEnumerator> initMethod)
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        {
            return LoadPopup<TSceneRoot, TSceneController>(LoadSceneMode.Additive, destroyOnHide, initMethod, false).Cast<bool>();
        }

        public IEnumerator<bool> Load<TSceneRoot, TSceneController>(Func<TSceneController, IEnumerator> initMethod)
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        {
            return Load<TSceneRoot, TSceneController>(true, initMethod);
        }

        /// <summary>
        /// Starts opening the popup at once, in a scene loaded with sceneMode; with force it opens
        /// on top of whatever is on the stack, as ForceLoad does. The future ends with whether the
        /// popup opened.
        /// </summary>
        public Future<bool> Load<TSceneRoot, TSceneController>(LoadSceneMode sceneMode, bool destroyOnHide, Func<TSceneController, IEnumerator> initMethod, bool force)
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        {
            var routine = LoadPopup<TSceneRoot, TSceneController>(sceneMode, destroyOnHide, initMethod, force).Cast<bool>()
                .Catch((Exception e) =>
                {
                    log.Error("Opening {0} failed: {1}", typeof(TSceneRoot).Name, e);
                    return false;
                });
            return Coroutines.Start(routine);
        }

        /// <summary>
        /// Opens the popup on top of the stack whatever is there, and gives its controller for the
        /// caller to display.
        /// </summary>
        public IEnumerator<TSceneController> ForceLoad<TSceneRoot, TSceneController>(bool destroyOnHide = true)
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        {
            return LoadController<TSceneRoot, TSceneController>(LoadSceneMode.Additive, destroyOnHide)
                .ContinueWith(controller =>
                {
                    Push(typeof(TSceneRoot), controller);
                    return controller;
                });
        }

        /// <summary>
        /// Loads the popup's scene hidden, so a later Load with destroyOnHide false opens at once.
        /// </summary>
        public void PreloadPopup<TSceneRoot, TSceneController>()
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        {
            Coroutines.Start(LoadController<TSceneRoot, TSceneController>(LoadSceneMode.Additive, false)
                .Catch((Exception e) => log.Error("Preloading {0} failed: {1}", typeof(TSceneRoot).Name, e)));
        }

        /// <summary>
        /// The controller type of the popup on top of the stack, or null when none is open.
        /// </summary>
        public Type GetTopControllerType()
        {
            Prune();
            return stack.Count > 0 ? stack[stack.Count - 1].Controller.GetType() : null;
        }

        public bool HasEntries()
        {
            Prune();
            return stack.Count > 0;
        }

        /// <summary>
        /// Takes the popup of that controller type off the stack, wherever it is.
        /// </summary>
        public void RemovePopupEntry<TSceneController, TSceneRoot>()
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
        {
            RemoveWhere(entry => entry.Controller is TSceneController);
        }

        /// <summary>
        /// Takes that popup off the stack (done by the popup when it hides).
        /// </summary>
        public void RemovePopupEntry(ISceneController controller)
        {
            RemoveWhere(entry => entry.Controller == controller);
        }

        /// <summary>
        /// Puts a popup that shows itself on top of the stack, unless it is on the stack already
        /// (opened through Load or ForceLoad).
        /// </summary>
        internal void AddPopupEntry(Type rootType, ISceneController controller)
        {
            if (closed.Remove(controller))
            {
                SceneLoader.Retain(controller);
            }

            Prune();
            if (!stack.Any(entry => entry.Controller == controller))
            {
                Push(rootType, controller);
            }
        }

        /// <summary>
        /// Disposes the hidden popup once no popup is open (at once when none is).
        /// </summary>
        internal void DisposeWhenClosed(ISceneController controller)
        {
            Prune();
            if (stack.Count == 0)
            {
                controller.Dispose();
            }
            else if (!closed.Contains(controller))
            {
                // Out of the loader's lookups, so the popup opens anew when asked for again.
                closed.Add(controller);
                SceneLoader.Release(controller);
            }
        }

        public void RegisterStackListener(IPopupStackListener listener)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public void UnregisterStackListener(IPopupStackListener listener)
        {
            listeners.Remove(listener);
        }

        private IEnumerator LoadPopup<TSceneRoot, TSceneController>(LoadSceneMode sceneMode, bool destroyOnHide, Func<TSceneController, IEnumerator> initMethod, bool force)
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        {
            TSceneController controller = null;
            yield return LoadController<TSceneRoot, TSceneController>(sceneMode, destroyOnHide)
                .ContinueWith(loaded => { controller = loaded; });

            if (!force && !CanOpenOnTop(controller.SceneRoot.GetPopupSources()))
            {
                log.Info("{0} is not opened on top of {1}", typeof(TSceneRoot).Name, GetTopControllerType());
                // A popup that is open already (the same popup asked for again) stays.
                if (destroyOnHide && !stack.Any(entry => entry.Controller == controller))
                {
                    controller.Dispose();
                }

                yield return false;
                yield break;
            }

            Push(typeof(TSceneRoot), controller);
            // Without an init method the controller's own Init opens it (the aviary's popup); after
            // one that neither ran Init nor showed the popup, too (the mailbox's hides the HUD).
            if (initMethod != null)
            {
                yield return initMethod(controller);
            }

            if (initMethod == null || (!controller.InitStarted && !controller.Displayed))
            {
                yield return controller.Init();
            }

            yield return true;
        }

        /// <summary>
        /// The loaded controller of the popup, or a new one when it is not loaded.
        /// </summary>
        private IEnumerator<TSceneController> LoadController<TSceneRoot, TSceneController>(LoadSceneMode sceneMode, bool destroyOnHide)
            where TSceneRoot : PopupSceneRoot<TSceneRoot, TSceneController>
            where TSceneController : PopupSceneController<TSceneController, TSceneRoot>
        {
            return SceneLoader.Load<TSceneController>(typeof(TSceneRoot), sceneMode, true, true)
                .ContinueWith(controller =>
                {
                    controller.DestroyOnHide = destroyOnHide;
                    return controller;
                });
        }

        private bool CanOpenOnTop(Type[] popupSources)
        {
            Prune();
            return stack.Count == 0 || popupSources.Contains(stack[stack.Count - 1].RootType);
        }

        private void Push(Type rootType, ISceneController controller)
        {
            Prune();
            var previousTop = TopController();
            stack.RemoveAll(entry => entry.Controller == controller);
            stack.Add(new PopupEntry {RootType = rootType, Controller = controller});
            NotifyIfTopChanged(previousTop);
        }

        private void RemoveWhere(Predicate<PopupEntry> match)
        {
            var previousTop = TopController();
            stack.RemoveAll(match);
            Prune();
            NotifyIfTopChanged(previousTop);
        }

        /// <summary>
        /// Drops the popups whose scenes were unloaded without hiding (a Single scene load).
        /// </summary>
        private void Prune()
        {
            var previousTop = TopController();
            if (stack.RemoveAll(entry => !SceneLoader.GetLoadedControllers().Contains(entry.Controller)) > 0)
            {
                NotifyIfTopChanged(previousTop);
            }
        }

        private void DisposeClosed()
        {
            if (stack.Count > 0)
            {
                return;
            }

            foreach (var controller in closed.ToArray())
            {
                closed.Remove(controller);
                controller.Dispose();
            }
        }

        private ISceneController TopController()
        {
            return stack.Count > 0 ? stack[stack.Count - 1].Controller : null;
        }

        private void NotifyIfTopChanged(ISceneController previousTop)
        {
            var top = TopController();
            if (top == previousTop)
            {
                return;
            }

            DisposeClosed();

            var topType = top != null ? top.GetType() : null;
            foreach (var listener in listeners.ToArray())
            {
                listener.OnStackChanged(topType);
            }
        }
    }
}
