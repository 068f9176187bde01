/*
 * Base class for the Adventure5 nodes of a NodeCanvas behaviour tree. By default it allows
 * unlimited in and out connections (-1), refuses the prime slot and shows comments at the bottom.
 * Subclasses override the Validate and ValidateConnections hooks, the leaf flag, the allowed
 * target types, and the label text and colour. OnValidate runs only Validate, so
 * AreConnectionsValid changes only when ValidateConnections is called.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NodeCanvas.BehaviourTrees;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    public abstract class AdventureNode : BTNode
    {
        public override int maxInConnections { get { return -1; } }

        public override int maxOutConnections { get { return -1; } }

        public override bool allowAsPrime { get { return false; } }

        public override bool showCommentsBottom { get { return true; } }

        public bool IsValid { get; protected set; }

        public bool AreConnectionsValid { get; protected set; }

        protected virtual bool canBeLeafNode { get { return false; } }
        protected virtual List<Type> outConnectionTargetTypes { get { return new List<Type>(); } }

        protected virtual void Validate()
        {
            IsValid = true;
        }

        /// <summary>
        /// Three cases apply in order. If no out connections are allowed, the node is valid. If it
        /// has no out connections, it is valid only when canBeLeafNode is true. Otherwise every
        /// target's exact runtime type must be in outConnectionTargetTypes. List.Contains compares
        /// Type objects, so a subclass does not match its listed base: a SimpleBlockerNode target
        /// fails a list that holds only BlockerNode.
        /// </summary>
        protected virtual void ValidateConnections()
        {
            if (maxOutConnections == 0)
            {
                AreConnectionsValid = true;
                return;
            }

            if (outConnections.Count == 0)
            {
                AreConnectionsValid = canBeLeafNode;
                return;
            }

            AreConnectionsValid = true;
            foreach (var outConnection in outConnections)
            {
                var targetNode = outConnection.targetNode;
                var targetType = targetNode.GetType();
                // Subclasses build a new list on each read of outConnectionTargetTypes, so this
                // reads it once per connection. The first disallowed target ends the loop with
                // false.
                if (outConnectionTargetTypes.Contains(outConnection.targetNode.GetType())) continue;
                AreConnectionsValid = false;
                return;
            }
        }

        protected virtual string GetLabelTextColor()
        {
            return "white";
        }

        protected virtual string GetValidLabelText()
        {
            return name;
        }

        /// <summary>
        /// Only node-level validation runs here; connection validation is separate.
        /// </summary>
        public override void OnValidate(Graph assignedGraph)
        {
            Validate();
        }
    }
}
