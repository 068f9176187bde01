/*
 * Handles a tap on a scene item whose looked-up component is a BlockerComponent. While the blocker
 * has a requirement, it may show a line chosen from the pickups collected so far. Otherwise it
 * completes the blocker and plays the manipulate sound.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Adventure
{
    public class HandleBlocker : IHandlePointerClick
    {
        [Inject]
        public InjectionService InjectionService { get; set; }

        [Inject]
        public AdventureSceneController AdventureSceneController { get; set; }

        [Inject]
        public SlotsController SlotsController { get; set; }

        [Inject]
        public AudioService AudioService { private get; set; }

        public bool DoesRespond(UnityEngine.Transform item, int itemsCount)
        {
            SceneItem sceneItem = item.GetComponentInParent<SceneItem>();
            // The && short-circuits, so the lookup is only indexed for items that pass the
            // validity check.
            return AdventureSceneController.IsValidSceneItem(sceneItem) 
                && AdventureSceneController.SceneLookup[(IInteractableView)sceneItem] is BlockerComponent;
        }

        public void Respond(UnityEngine.Transform item)
        {
            SceneItem sceneItem = item.GetComponentInParent<SceneItem>();

            BlockerComponent component = (BlockerComponent)AdventureSceneController.SceneLookup[(IInteractableView)sceneItem];
            // A blocker with a requirement never completes here, and if it also has no requirement
            // line the tap does nothing.
            if (component.HasRequirement())
            {
                if (component.HasRequirementLine())
                {
                    InjectionService
                        .Inject(new DisplayLineCommand(component.GetBlockerLineForCollectedPickups(SlotsController.GetCollectedPickups())))
                        .Execute();
                }
            }
            else
            {
                // The sound plays only after the completion command has run.
                InjectionService.Inject(new CompleteInteractableCommand(component)).Execute();
                AudioService.PlaySFX(AudioId.adv_manipulate_scene);
            }
        }
    }
}
