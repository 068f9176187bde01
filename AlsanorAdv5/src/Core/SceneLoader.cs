namespace Alsanor.Adv5.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Alsanor.Coroutines;
    using strange.extensions.injector.api;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Loads the scene of a root type (named by TypeExtension.SceneName), creates its controller,
    /// binds the controller's context, injects root and controller, hands the root to the
    /// controller and keeps it in the list of loaded controllers until it is disposed. Every loaded
    /// scene gets a canvas sorting order above the ones loaded before it.
    /// </summary>
    public class SceneLoader
    {
        /// <summary>
        /// Gap between the sorting orders of two scenes, so a scene can put canvases of its own
        /// above its root canvas.
        /// </summary>
        private const int SortingOrderStep = 10;

        private sealed class Entry
        {
            public Type RootType;
            public ISceneController Controller;
            public Scene Scene;
            public Entry Parent;
            public readonly List<Entry> Children = new List<Entry>();
            public AsyncOperation UnloadOperation;
        }

        private readonly List<Entry> entries = new List<Entry>();

        /// <summary>
        /// Scenes released from the lookups, still loaded and bound until they are disposed.
        /// </summary>
        private readonly List<Entry> released = new List<Entry>();
        private bool singleSceneLoaded;

        [Inject]
        public IInjectionBinder InjectionBinder { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// The sorting order of the scene loaded last; a canvas at SortingOrder + 1 draws above every
        /// loaded scene.
        /// </summary>
        public int SortingOrder { get; private set; }

        /// <summary>
        /// Loads the scene of sceneRootType and gives its controller. With render false the loader
        /// also runs the controller's Init (which loads the sub-scenes) before handing it back; with
        /// render true the caller runs its own Init. With instantiateSafe, a scene already loaded
        /// is not loaded a second time: its controller is handed back. Single mode disposes every
        /// loaded controller first (the engine unloads their scenes), except those whose root was
        /// kept with DontDestroyOnLoad: the scenes loaded on their own before the first Single load
        /// (the boot scenes such as the loading screen and the blur) are kept so.
        /// </summary>
        public IEnumerator<TController> Load<TController>(Type sceneRootType, LoadSceneMode sceneMode = LoadSceneMode.Additive, bool render = false, bool instantiateSafe = false)
            where TController : ISceneController
        {
            return LoadScene(sceneRootType, sceneMode, render, instantiateSafe, null).Cast<TController>();
        }

        /// <summary>
        /// Loads the scene of sceneRootType as its kind asks: a scene whose controller has an injection
        /// context of its own (the island, a round) replaces the loaded scenes (Single), any other is
        /// added (Additive); a controller that declares an Init with arguments is handed back for the
        /// caller to run it, else the loader runs Init.
        /// </summary>
        public IEnumerator<TController> Load<TController>(Type sceneRootType)
            where TController : ISceneController
        {
            var controllerType = ControllerTypeOf(sceneRootType);
            var single = false;
            for (var type = controllerType; type != null; type = type.BaseType)
            {
                single |= type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SceneController<,,>);
            }

            var callerInits = controllerType.GetMethods().Any(m => m.Name == "Init" && m.GetParameters().Length > 0);
            return Load<TController>(sceneRootType, single ? LoadSceneMode.Single : LoadSceneMode.Additive, callerInits);
        }

        /// <summary>
        /// Disposes the controller of the scene of sceneRootType with its sub-scenes and unloads the
        /// scene; nothing happens when it is not loaded.
        /// </summary>
        public void Unload(Type sceneRootType)
        {
            var entry = entries.FirstOrDefault(e => e.RootType == sceneRootType);
            if (entry != null)
            {
                entry.Controller.Dispose();
                Unload(entry.Controller);
            }
        }

        /// <summary>
        /// As Unload, and ends once the engine has unloaded the scene.
        /// </summary>
        public IEnumerator UnloadAsync(Type sceneRootType)
        {
            var entry = entries.FirstOrDefault(e => e.RootType == sceneRootType);
            if (entry == null)
            {
                yield break;
            }

            Unload(sceneRootType);
            if (entry.UnloadOperation != null)
            {
                yield return entry.UnloadOperation;
            }
        }

        public T GetLoadedController<T>() where T : ISceneController
        {
            return entries.Select(e => e.Controller).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The loaded controller of that controller type (or a subtype), or null.
        /// </summary>
        public ISceneController GetLoadedController(Type controllerType)
        {
            return entries.Select(e => e.Controller).FirstOrDefault(controllerType.IsInstanceOfType);
        }

        public bool HasControllerLoaded(Type controllerType)
        {
            return GetLoadedController(controllerType) != null;
        }

        /// <summary>
        /// Every loaded controller, in load order.
        /// </summary>
        public List<ISceneController> GetLoadedControllers()
        {
            return entries.Select(e => e.Controller).ToList();
        }

        /// <summary>
        /// Takes the controller (a closed popup) out of the lookups and of later loads of its scene,
        /// keeping its scene and its binding until it is disposed.
        /// </summary>
        internal void Release(ISceneController controller)
        {
            var entry = entries.FirstOrDefault(e => e.Controller == controller);
            if (entry != null)
            {
                entries.Remove(entry);
                released.Add(entry);
                entry.Children.ForEach(child => Release(child.Controller));
            }
        }

        /// <summary>
        /// Puts a released controller back (its popup shown again), bound to its type.
        /// </summary>
        internal void Retain(ISceneController controller)
        {
            var entry = released.FirstOrDefault(e => e.Controller == controller);
            if (entry != null)
            {
                released.Remove(entry);
                entries.Add(entry);
                BindController(controller);
                entry.Children.ForEach(child => Retain(child.Controller));
            }
        }

        /// <summary>
        /// Loads the scenes of rootTypes one after the other as sub-scenes of parent, each
        /// initialised before the next one loads; they are unloaded with parent.
        /// </summary>
        internal IEnumerator LoadSubScenes(ISceneController parent, Type[] rootTypes)
        {
            foreach (var rootType in rootTypes)
            {
                yield return LoadScene(rootType, LoadSceneMode.Additive, false, true, parent);
            }
        }

        /// <summary>
        /// Called when controller is disposed: forgets it, disposes its sub-scene controllers and
        /// unloads its scene.
        /// </summary>
        internal void Unload(ISceneController controller)
        {
            var entry = entries.Concat(released).FirstOrDefault(e => e.Controller == controller);
            if (entry == null)
            {
                return;
            }

            entries.Remove(entry);
            released.Remove(entry);
            UnbindController(controller);
            foreach (var child in entry.Children.ToArray())
            {
                child.Controller.Dispose();
                Unload(child.Controller);
            }

            if (entry.Parent != null)
            {
                entry.Parent.Children.Remove(entry);
            }

            if (entry.Scene.IsValid() && entry.Scene.isLoaded)
            {
                entry.UnloadOperation = SceneManager.UnloadSceneAsync(entry.Scene);
            }

            // A root kept with DontDestroyOnLoad has left its scene.
            var root = controller.GetSceneRoot();
            if (root != null && root.gameObject.scene != entry.Scene)
            {
                UnityEngine.Object.Destroy(root.gameObject);
            }
        }

        private IEnumerator LoadScene(Type rootType, LoadSceneMode mode, bool render, bool instantiateSafe, ISceneController parent)
        {
            var loaded = entries.FirstOrDefault(e => e.RootType == rootType);
            if (instantiateSafe && loaded != null)
            {
                yield return Coroutines.Yield(loaded.Controller);
                yield break;
            }

            if (mode == LoadSceneMode.Single)
            {
                DisposeForSingleLoad();
                singleSceneLoaded = true;
            }

            var sceneName = rootType.SceneName();
            var scene = default(Scene);
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (loadedScene, loadMode) =>
            {
                if (loadedScene.name == sceneName && !scene.IsValid())
                {
                    scene = loadedScene;
                }
            };

            SceneManager.sceneLoaded += onLoaded;
            try
            {
                yield return SceneManager.LoadSceneAsync(sceneName, mode);
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }

            var root = scene.FindSceneRoot();
            if (root == null || !rootType.IsInstanceOfType(root))
            {
                throw new InvalidOperationException("The scene " + sceneName + " has no root " + rootType.Name);
            }

            if (parent == null && mode == LoadSceneMode.Additive && !singleSceneLoaded)
            {
                UnityEngine.Object.DontDestroyOnLoad(root.gameObject);
            }

            var controller = CreateController(root);
            var entry = new Entry {RootType = rootType, Controller = controller, Scene = scene};
            var parentEntry = parent != null ? entries.FirstOrDefault(e => e.Controller == parent) : null;
            if (parentEntry != null)
            {
                entry.Parent = parentEntry;
                parentEntry.Children.Add(entry);
            }

            entries.Add(entry);

            if (IsPopupRoot(rootType))
            {
                // A popup stays hidden until its controller displays it.
                root.gameObject.SetActive(false);
            }

            if (!render)
            {
                yield return controller.Init();
            }

            yield return Coroutines.Yield(controller);
        }

        private ISceneController CreateController(SceneRoot root)
        {
            var controllerType = ControllerTypeOf(root.GetType());
            var controller = (ISceneController) Activator.CreateInstance(controllerType, true);
            InjectionService.Inject(root);
            controller.InitContext(InjectionBinder);
            InjectionService.Inject(controller);
            controller.SetSceneRoot(root);
            SortingOrder += SortingOrderStep;
            controller.SetupCanvas(SortingOrder);
            controller.SetupCamera();
            BindController(controller);
            return controller;
        }

        /// <summary>
        /// Binds the controller's own type to it while it is loaded, so commands and other
        /// controllers can [Inject] it.
        /// </summary>
        private void BindController(ISceneController controller)
        {
            var bind = typeof(IInjectionBinder).GetMethod("Bind").MakeGenericMethod(controller.GetType());
            ((IInjectionBinding) bind.Invoke(InjectionBinder, null)).ToValue(controller);
        }

        private void UnbindController(ISceneController controller)
        {
            // Another loaded instance of the type (loaded without instantiateSafe) takes the binding.
            var other = entries.FirstOrDefault(e => e.Controller.GetType() == controller.GetType());
            if (other != null)
            {
                BindController(other.Controller);
                return;
            }

            typeof(IInjectionBinder).GetMethod("Unbind").MakeGenericMethod(controller.GetType()).Invoke(InjectionBinder, null);
        }

        private void DisposeForSingleLoad()
        {
            foreach (var entry in entries.Concat(released).Where(e => e.Parent == null).ToArray())
            {
                var root = entry.Controller.GetSceneRoot();
                if (root != null && root.gameObject.scene.name == "DontDestroyOnLoad")
                {
                    continue;
                }

                entry.Controller.Dispose();
                Unload(entry.Controller);
            }
        }

        /// <summary>
        /// TSceneController of the SceneRoot`2 that rootType derives from.
        /// </summary>
        private static Type ControllerTypeOf(Type rootType)
        {
            for (var type = rootType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SceneRoot<,>))
                {
                    return type.GetGenericArguments()[1];
                }
            }

            throw new InvalidOperationException(rootType.Name + " does not derive from SceneRoot<TSceneRoot, TSceneController>");
        }

        private static bool IsPopupRoot(Type rootType)
        {
            for (var type = rootType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(PopupSceneRoot<,>))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
