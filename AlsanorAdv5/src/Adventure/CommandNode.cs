/*
 * Node whose CommandType names the state change applied to the scene objects it points at. It may
 * be the tree's prime node, it is valid only when a type other than None is chosen, and its label
 * is the type's name.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using ParadoxNotion.Design;

    [Name("Command")]
    [Description("Used to change the state of the outgoing scene object(s). Fired when scene is opened or interaction is completed.")]
    [Category("Adventure5")]
    public class CommandNode : AdventureNode
    {
        /// <summary>
        /// None is the default value of the Type field and marks the node invalid.
        /// </summary>
        public enum CommandType
        {
            None,
            Display,
            Hide,
            EnableCollider,
            DisableCollider,
            EnableHint,
            DisableHint,
            ConsumePickup,
            DisplaySlot
        }

        public CommandType Type;

        public override int maxInConnections
        {
            get
            {
                return -1;
            }
        }

        public override int maxOutConnections
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// Together with SceneNode, this is one of the types shown here that may be the behaviour
        /// tree's prime node.
        /// </summary>
        public override bool allowAsPrime
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Outgoing targets must be exactly one of these six types. With no outgoing connection the
        /// base check fails, because this node cannot be a leaf.
        /// </summary>
        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(BlockerNode));
                validOutTargets.Add(typeof(PickupNode));
                validOutTargets.Add(typeof(SceneNode));
                validOutTargets.Add(typeof(LineNode));
                validOutTargets.Add(typeof(MultipleChoiceNode));
                validOutTargets.Add(typeof(SimpleCombinationNode));
                return validOutTargets;
            }
        }

        protected override void Validate()
        {
            IsValid = Type != CommandType.None;
        }

        protected override string GetValidLabelText()
        {
            // The label is the enum member's name, for example "EnableHint".
            return Type.ToString();
        }

        protected override string GetLabelTextColor()
        {
            return "#A29BC6";
        }
    }
}
