/*
 * Editor graph node holding the scene's feedback entries; it takes no connections and cannot be
 * the start node. Validation fails when any step of any entry lacks a Blocker, or when the graph
 * contains other than exactly one FeedbackNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion.Design;
using UnityEngine.Assertions;

namespace Alsanor.Adv5.Adventure
{
    [Name("Feedback Config")]
    [Category("Adventure5")]
    [Description("Feedback configuration node (only one needed)")]
    public class FeedbackNode : AdventureV2Node
    {
        public List<FeedbackEntry> FeedbackEntries = new List<FeedbackEntry>();

        public FeedbackNode() {}

        public override int maxInConnections => 0;
        public override int maxOutConnections => 0;
        public override bool allowAsPrime => false;

        /// <summary>
        /// Lists CommandNode, CompleteSceneNode and PickupNode, while maxOutConnections is zero.
        /// </summary>
        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var connectTypes = default(List<Type>);
                connectTypes = new List<Type>();
                connectTypes.Add(typeof(CommandNode));
                connectTypes.Add(typeof(CompleteSceneNode));
                connectTypes.Add(typeof(PickupNode));
                return connectTypes;
            }
        }

        protected override void Validate()
        {
            var hasEmptyEntries = FeedbackEntries.Any(entry => entry.FeedbackSteps.Any(step => step.Blocker == null));
            IsValid = !hasEmptyEntries && graph.GetAllNodesOfType<FeedbackNode>().Count == 1;
        }
    }
}
