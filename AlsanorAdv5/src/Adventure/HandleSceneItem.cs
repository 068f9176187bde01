/*
 * Handles a tap on a scene item that maps to a PickupComponent. It plays a collect animation built
 * from the scene root's animation data and both cameras, and collects the pickup once that
 * animation has finished.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    public class HandleSceneItem : IHandlePointerClick
    {
        [Inject]
        public InjectionService InjectionService { get; set; }

        [Inject]
        public AdventureSceneController AdventureSceneController { get; set; }

        [Inject]
        public AdventureUIController AdventureUIController { get; set; }

        public bool DoesRespond(Transform item, int itemsCount)
        {
            SceneItem sceneItem = item.GetComponentInParent<SceneItem>();
            return AdventureSceneController.IsValidSceneItem(sceneItem) &&
                   AdventureSceneController.SceneLookup[(IInteractableView)sceneItem] is PickupComponent;
        }

        public void Respond(Transform item)
        {
            SceneItem sceneItem = item.GetComponentInParent<SceneItem>();
            // The as cast matches the type test in DoesRespond, which the chain runs before
            // Respond.
            PickupComponent pickup = AdventureSceneController.SceneLookup[(IInteractableView)sceneItem] as PickupComponent;
            CollectPickupAnimationData collectPickupData = AdventureSceneController.SceneRoot.CollectPickupAnimationData;
            // The UI camera comes from the UI controller's canvas, and the scene camera from the
            // scene controller's root.
            Camera uiCamera = AdventureUIController.SceneRoot.Canvas.worldCamera;
            Camera sceneCamera = AdventureSceneController.SceneRoot.Camera;

            // The collect command is chained after the awaited tween, so the pickup is collected
            // when the animation ends, not at tap time. StartAndCatch starts the chain and Respond
            // returns without waiting for it.
            InjectionService
                .Inject(new CollectPickupAnimation(pickup, collectPickupData, uiCamera, sceneCamera))
                .CreateTween()
                .Await()
                .ContinueWith(() => { InjectionService.Inject(new CollectPickupCommand(pickup)).Execute(); })
                .StartAndCatch();
        }
    }
}
