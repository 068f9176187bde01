/*
 * Pickup item node. On top of InteractableNode it stores an inventory sprite, may end a branch,
 * and allows seven outgoing target types. It also allows at most one outgoing LineNode.
 */
namespace Alsanor.Adv5.Adventure
{
    using System.Collections.Generic;
    using System;
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Pickup")]
    [Category("Adventure5")]
    [Description("Items that can be picked up in the scene. They can appear in the inventory or in the note ui.")]
    public class PickupNode : InteractableNode
    {
        /// <summary>
        /// Upper limit on outgoing LineNode connections.
        /// </summary>
        private const int MaxLineNodesConnections = 1;
        public Sprite InventoryRepresentation;

        public override int maxInConnections { get { return -1; } }

        public override int maxOutConnections { get { return -1; } }

        /// <summary>
        /// A pickup with no outgoing connections passes the base check.
        /// </summary>
        protected override bool canBeLeafNode { get { return true; } }

        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(CommandNode));
                validOutTargets.Add(typeof(CompleteSceneNode));
                validOutTargets.Add(typeof(BlockerNode));
                validOutTargets.Add(typeof(CombinePickupsNode));
                validOutTargets.Add(typeof(HideNoteUINode));
                validOutTargets.Add(typeof(GateNode));
                validOutTargets.Add(typeof(LineNode));
                return validOutTargets;
            }
        }

        /// <summary>
        /// Runs the base check, then can only turn the result to false. Example: two LineNode
        /// targets bring the count to 2, which exceeds 1, so the node is invalid. The is check also
        /// counts subclasses of LineNode, unlike the exact-type base check.
        /// </summary>
        protected override void ValidateConnections()
        {
            base.ValidateConnections();
            var lineNodeCount = 0;
            foreach (var connection in outConnections)
            {
                var type = connection.targetNode;
                if (type is LineNode)
                {
                    lineNodeCount++;
                    if (lineNodeCount > MaxLineNodesConnections)
                    {
                        AreConnectionsValid = false;
                        return;
                    }
                }
            }
        }

        protected override string GetLabelTextColor()
        {
            return "#00C081";
        }
    }
}
