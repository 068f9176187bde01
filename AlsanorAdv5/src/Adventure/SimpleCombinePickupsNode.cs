/*
 * Graph node that combines two pickups into an outcome item, with at most one incoming and four
 * outgoing links. Its connection check narrows outgoing targets to one blocker plus optional show,
 * hide and hide-note command nodes. Its label names the three scene items.
 */
using Alsanor.Adv5.Core;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using NodeCanvas.Framework;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    [Category("Simple Nodes"), Name("Simple Combine Pickups")]
    public class SimpleCombinePickupsNode : CombinePickupsNode
    {
        public override int maxInConnections { get { return 1; } }
        public override int maxOutConnections { get { return 4; } }

        [UsedImplicitly] public SimpleCombinePickup PickupA;
        [UsedImplicitly] public SimpleCombinePickup PickupB;
        [UsedImplicitly] public SimpleCombinePickup Outcome;
        
        public bool IsTrackingCheckpoint = true;

        /// <summary>
        /// Outgoing links are checked against CompatibleOutTypes, whose only linear-tree type is
        /// SimpleBlockerNode. So exactly one SimpleBlockerNode target is required, plus at most one
        /// node of each command type.
        /// </summary>
        protected override void ValidateConnections()
        {
            var inConvalid = SimpleNodeConstants.AreConnectionsValid(inConnections, connection => connection.sourceNode);
            var outConvalid = SimpleNodeConstants.AreConnectionsValid(outConnections, connection => connection.targetNode, CompatibleOutTypes);
            AreConnectionsValid = inConvalid && outConvalid;
        }

        /// <summary>
        /// The node is valid only when all three pickup slots report valid.
        /// </summary>
        protected override void Validate()
        {
            IsValid = PickupA.IsValid()
                      && PickupB.IsValid()
                      && Outcome.IsValid();
        }

        /// <summary>
        /// The label reads, for example, Key + Lock =&gt; Door, built from each item's root object
        /// name.
        /// </summary>
        protected override string GetValidLabelText()
        {
            return $"{PickupA.SceneItem.Root.name} + {PickupB.SceneItem.Root.name} => {Outcome.SceneItem.Root.name}";
        }

        protected override string GetLabelTextColor()
        {
            return "##3EBEC6";
        }

        private static readonly List<Type> CompatibleOutTypes = new List<Type>()
        {
            typeof(SimpleBlockerNode),
            typeof(ShowSimpleInteractableNode),
            typeof(HideSimpleInteractableNode),
            typeof(HideSimpleNoteUINode)
        };
    }
}
