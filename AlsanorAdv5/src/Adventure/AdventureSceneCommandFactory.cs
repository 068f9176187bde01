/*
 * Maps a command type and a graph node to a concrete command object. Create checks the node's
 * runtime type first, then the requested command type. It looks up the scene component paired with
 * that node in the matching dictionary and wraps it in a new command. The command is returned
 * after passing through InjectionService.Inject. Any pairing of node and command type without a
 * branch falls through to the single exception at the end.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class AdventureSceneCommandFactory
    {
        /// <summary>
        /// Set through the [Inject] attribute rather than the constructor. Create uses it on every
        /// successful path, so it must be assigned before Create is called.
        /// </summary>
        [Inject]
        public InjectionService InjectionService { get; set; }

        public AdventureSceneCommandFactory()
        {
        }

        /// <summary>
        /// Only one of the four dictionaries is read per call, chosen by the node type, and a
        /// missing key throws KeyNotFoundException from its indexer. Example: a LineNode with type
        /// Display reads lineObjects[lineNode] and ignores interactableObjects and the other maps.
        /// </summary>
        public ICommand Create(CommandNode.CommandType type, NodeCanvas.Framework.Node targetNode,
            Dictionary<SceneItem, InteractableComponent> interactableObjects,
            Dictionary<SceneNode, SceneComponent> sceneObjects,
            Dictionary<LineNode, LineComponent> lineObjects,
            Dictionary<MultipleChoiceNode, MultipleChoiceComponent> multipleChoiceObjects)
        {
            if (targetNode is InteractableNode)
            {
                InteractableNode interactableNode = targetNode as InteractableNode;

                if (type == CommandNode.CommandType.Display)
                {
                    return InjectionService.Inject(new DisplayCommand(interactableObjects[interactableNode.AdventureSceneItem]));
                }
                else if (type == CommandNode.CommandType.DisplaySlot)
                {
                    return InjectionService.Inject(new DisplaySlotCommand(interactableObjects[interactableNode.AdventureSceneItem]));
                }
                else if (type == CommandNode.CommandType.EnableCollider)
                {
                    // Collider and hint commands take the SceneItem key itself, so these branches
                    // do not need interactableObjects to contain it.
                    return InjectionService.Inject(new EnableColliderCommand(interactableNode.AdventureSceneItem));
                }
                else if (type == CommandNode.CommandType.DisableCollider)
                {
                    return InjectionService.Inject(new DisableColliderCommand(interactableNode.AdventureSceneItem));
                }
                else if (type == CommandNode.CommandType.Hide)
                {
                    return InjectionService.Inject(new HideCommand(interactableObjects[interactableNode.AdventureSceneItem]));
                }
                else if (type == CommandNode.CommandType.EnableHint)
                {
                    return InjectionService.Inject(new EnableHintCommand(interactableNode.AdventureSceneItem));
                }
                else if (type == CommandNode.CommandType.DisableHint)
                {
                    return InjectionService.Inject(new DisableHintCommand(interactableNode.AdventureSceneItem));
                }
                else if (type == CommandNode.CommandType.ConsumePickup)
                {
                    // The as cast yields null when the mapped component is not a PickupComponent,
                    // and that null is what the command receives.
                    return InjectionService.Inject(new ConsumePickupCommand(interactableObjects[interactableNode.AdventureSceneItem] as PickupComponent));
                }
            }
            else if (targetNode is SceneNode)
            {
                SceneNode sceneNode = targetNode as SceneNode;
                // Scene, line and multiple-choice nodes support only Display. Any other command
                // type for them reaches the throw below, as does an interactable type with no
                // branch.
                if (type == CommandNode.CommandType.Display)
                {
                    return InjectionService.Inject(new DisplaySceneCommand(sceneObjects[sceneNode]));
                }
            }
            else if (targetNode is LineNode)
            {
                LineNode lineNode = targetNode as LineNode;
                if (type == CommandNode.CommandType.Display)
                {
                    return InjectionService.Inject(new DisplayLineCommand(lineObjects[lineNode]));
                }
            }
            else if (targetNode is MultipleChoiceNode)
            {
                MultipleChoiceNode multipleChoiceNode = targetNode as MultipleChoiceNode;
                if (type == CommandNode.CommandType.Display)
                {
                    return InjectionService.Inject(new DisplayMultipleChoiceCommand(multipleChoiceObjects[multipleChoiceNode]));
                }
            }

            throw new Exception(string.Format("Command node type [{0}] is not supported for node [{1}].", type, targetNode.GetType()));
        }
    }
}
