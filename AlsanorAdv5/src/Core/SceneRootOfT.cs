namespace Alsanor.Adv5.Core
{
    using System;
    using Alsanor.Adv5.Services;

    /// <summary>
    /// The root of a scene whose controller is TSceneController. The loader injects the root and
    /// hands it to its controller; the root then points its canvas at the UI camera.
    /// </summary>
    public abstract class SceneRoot<TSceneRoot, TSceneController> : SceneRoot
        where TSceneRoot : SceneRoot<TSceneRoot, TSceneController>
        where TSceneController : SceneController<TSceneController, TSceneRoot>
    {
        [Inject]
        public UICameraService UICameraService { get; set; }

        /// <summary>
        /// Set by the controller when it takes this root; null before the scene is loaded.
        /// </summary>
        public TSceneController Controller { get; private set; }

        /// <summary>
        /// Called every frame while the root is active, for controllers (which are no behaviours)
        /// that need a frame loop.
        /// </summary>
        public Action UpdateAction { get; set; }

        /// <summary>
        /// Called every frame after every Update, e.g. to follow a camera that moved this frame.
        /// </summary>
        public Action LateUpdateAction { get; set; }

        [Inject]
        public SceneLoader SceneLoader { get; set; }

        public override ISceneController GetController()
        {
            return Controller;
        }

        public void SetController(TSceneController controller)
        {
            Controller = controller;
        }

        /// <summary>
        /// Called by the controller's SetupCamera.
        /// </summary>
        public void SetupUiCamera()
        {
            AssignUiCamera();
        }

        protected virtual void Update()
        {
            if (UpdateAction != null)
            {
                UpdateAction();
            }
        }

        protected virtual void LateUpdate()
        {
            if (LateUpdateAction != null)
            {
                LateUpdateAction();
            }
        }

        /// <summary>
        /// When the engine destroys the root with its scene, the controller goes with it.
        /// </summary>
        protected virtual void OnDestroy()
        {
            DestroyController();
        }

        protected virtual void DestroyController()
        {
            DestroyController(typeof(TSceneRoot));
        }

        /// <summary>
        /// Disposes the controller loaded for the root type; nothing happens when the loader has
        /// already unloaded it.
        /// </summary>
        protected void DestroyController(Type sceneRootType)
        {
            if (SceneLoader != null)
            {
                SceneLoader.Unload(sceneRootType);
            }
        }

        /// <summary>
        /// Renders the root canvas through the UI camera; roots with other canvases override this.
        /// </summary>
        protected virtual void AssignUiCamera()
        {
            if (Canvas != null && UICameraService != null && UICameraService.UICamera != null)
            {
                Canvas.worldCamera = UICameraService.UICamera;
            }
        }
    }
}
