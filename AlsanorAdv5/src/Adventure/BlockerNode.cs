/*
 * Blocker node that keeps InteractableNode's scene-item check and label, allows unlimited
 * connections, and narrows the allowed outgoing targets to six node types. It has no leaf
 * allowance, so a blocker with no outgoing connection fails the base connection check.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using ParadoxNotion.Design;

    [Name("Blocker")]
    [Category("Adventure5")]
    [Description("Blocker item that must be unlocked (i.e. by item use or touch.)")]
    public class BlockerNode : InteractableNode
    {
        public override int maxInConnections { get { return -1; } }

        public override int maxOutConnections { get { return -1; } }

        /// <summary>
        /// Matching is by exact type. A HideSimpleNoteUINode target therefore does not count as a
        /// HideNoteUINode, and a SimpleBlockerNode does not count as a BlockerNode.
        /// </summary>
        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(CommandNode));
                validOutTargets.Add(typeof(GateNode));
                validOutTargets.Add(typeof(LineNode));
                validOutTargets.Add(typeof(HideNoteUINode));
                validOutTargets.Add(typeof(CompleteSceneNode));
                validOutTargets.Add(typeof(PickupNode));
                return validOutTargets;
            }
        }

        protected override string GetLabelTextColor()
        {
            return "#4E9CC6";
        }
    }
}
