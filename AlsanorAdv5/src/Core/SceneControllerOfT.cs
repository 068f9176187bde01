namespace Alsanor.Adv5.Core
{
    using System;
    using System.Collections;
    using Alsanor.Coroutines;
    using NLog;
    using strange.extensions.injector.api;

    /// <summary>
    /// The controller of a scene whose root is TSceneRoot. The SceneLoader creates it, binds its
    /// context, injects it and hands it the root; Init then loads the root's sub-scenes, calls
    /// ChildrenInitialized and starts loading the deferred sub-scenes, after which
    /// DeferredSubScenesInitialized runs. Dispose unbinds the context
    /// and unloads the scene with its sub-scenes.
    /// </summary>
    public abstract class SceneController<TSceneController, TSceneRoot> : ISceneController
        where TSceneController : SceneController<TSceneController, TSceneRoot>
        where TSceneRoot : SceneRoot<TSceneRoot, TSceneController>
    {
        private static readonly Log log = Log.Logger<TSceneController>();

        /// <summary>
        /// Bindings that live as long as this scene; set by SceneController`3.
        /// </summary>
        protected IInjectionContext context;

        private IInjectionBinder binder;
        private bool initStarted;
        private bool disposed;

        [Inject]
        public InjectionService InjectionService { protected get; set; }

        [Inject]
        public SceneLoader SceneLoader { protected get; set; }

        [Inject]
        public InjectionFactory InjectionFactory { protected get; set; }

        [Inject]
        public PopupLoader PopupLoader { protected get; set; }

        [Inject]
        public Alsanor.Adv5.Services.LocalisationService LocalisationService { protected get; set; }

        [Inject]
        public Alsanor.Adv5.Services.AudioService AudioService { protected get; set; }

        [Inject]
        public Alsanor.Adv5.Services.ITrackingService TrackingService { protected get; set; }

        [Inject]
        public IScheduler Scheduler { protected get; set; }

        [Inject]
        public Alsanor.Adv5.Services.IErrorAnalyticsService ErrorAnalyticsService { protected get; set; }

        [Inject]
        public Alsanor.Adv5.Services.EventSystemService EventSystemService { protected get; set; }

        public TSceneRoot SceneRoot { get; private set; }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Whether Init has been called.
        /// </summary>
        internal bool InitStarted
        {
            get { return initStarted; }
        }

        public void SetSceneRoot(SceneRoot sceneRoot)
        {
            SceneRoot = (TSceneRoot) sceneRoot;
            SceneRoot.SetController((TSceneController) this);
        }

        public SceneRoot GetSceneRoot()
        {
            return SceneRoot;
        }

        /// <summary>
        /// Puts the root canvas at sortingOrder, unless it is marked DontOverrideCanvasSorting.
        /// </summary>
        public virtual void SetupCanvas(int sortingOrder)
        {
            var canvas = SceneRoot.Canvas;
            if (canvas != null && canvas.GetComponent<DontOverrideCanvasSorting>() == null)
            {
                canvas.sortingOrder = sortingOrder;
            }
        }

        public virtual void SetupCamera()
        {
            SceneRoot.SetupUiCamera();
        }

        /// <summary>
        /// Binds this scene's context, before the controller itself is injected.
        /// </summary>
        public void InitContext(IInjectionBinder binder)
        {
            this.binder = binder;
            if (context != null)
            {
                context.Bind(binder);
            }
        }

        /// <summary>
        /// Loads and initialises the sub-scenes in their order, then runs ChildrenInitialized; the
        /// deferred sub-scenes load afterwards without being waited for. A second call does nothing.
        /// </summary>
        public virtual IEnumerator Init()
        {
            if (initStarted)
            {
                return Coroutines.Empty();
            }

            initStarted = true;
            return Loader.LoadSubScenes(this, SceneRoot.GetSubScenes())
                .ContinueWith(() => ChildrenInitialized())
                .ContinueWith(() =>
                {
                    IsInitialized = true;
                    LoadDeferredSubScenes();
                });
        }

        /// <summary>
        /// Runs once every sub-scene is loaded and initialised.
        /// </summary>
        public virtual IEnumerator ChildrenInitialized()
        {
            return Coroutines.Empty();
        }

        /// <summary>
        /// Runs once every deferred sub-scene is loaded and initialised.
        /// </summary>
        protected virtual void DeferredSubScenesInitialized()
        {
        }

        protected virtual void AddListeners()
        {
        }

        /// <summary>
        /// Removes the listeners of the scene root's buttons; a subclass removes those of its
        /// other controls (toggles, views) itself.
        /// </summary>
        protected virtual void RemoveListeners()
        {
            foreach (var field in typeof(TSceneRoot).GetFields())
            {
                var button = SceneRoot != null ? field.GetValue(SceneRoot) as UnityEngine.UI.Button : null;
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                }
            }
        }

        /// <summary>
        /// A copy of original under parent, for controllers that build views from prefabs.
        /// </summary>
        protected static T Instantiate<T>(T original, UnityEngine.Transform parent) where T : UnityEngine.Object
        {
            return UnityEngine.Object.Instantiate(original, parent);
        }

        public virtual void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            if (context != null && binder != null)
            {
                context.Unbind(binder);
            }

            Loader.Unload(this);
        }

        /// <summary>
        /// The loader that created this controller, taken from the binder so a subclass that
        /// declares its own SceneLoader property does not hide it.
        /// </summary>
        private SceneLoader Loader
        {
            get { return binder != null ? binder.GetInstance<SceneLoader>() : SceneLoader; }
        }

        internal PopupLoader Popups
        {
            get { return binder != null ? binder.GetInstance<PopupLoader>() : PopupLoader; }
        }

        private void LoadDeferredSubScenes()
        {
            var deferred = SceneRoot.GetDeferredSubScenes();
            if (deferred.Length == 0)
            {
                return;
            }

            Coroutines.Start(Loader.LoadSubScenes(this, deferred)
                .ContinueWith(() => DeferredSubScenesInitialized())
                .Catch((Exception e) => log.Error("Deferred sub-scenes of {0} failed: {1}", GetType().Name, e)));
        }
    }
}
