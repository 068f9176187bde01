/*
 * Data types and a graph node for configuring feedback lines. Each entry pairs a scene item with
 * steps keyed by a blocker and a pickup. The node takes no connections and cannot be the prime
 * node.
 */
using Alsanor.Adv5.Core;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    
    public class SimpleFeedbackCondition
    {
        public AdventureSceneItem Blocker;
        public AdventureSceneItem Pickup;
        public List<string> Lines;
    }

    public class FeedbackEntry
    {
        public AdventureSceneItem SceneItem;
        public List<SimpleFeedbackCondition> FeedbackSteps = new List<SimpleFeedbackCondition>();
    }
    
    [Category("Simple Nodes"), Name("Simple Feedback")]
    [Description("Feedback configuration node (only one needed)")]
    public class SimpleFeedbackNode : AdventureNode
    {
        public override int maxInConnections { get { return 0; } }
        public override int maxOutConnections { get { return 0; } }
        public override bool allowAsPrime { get { return false; } }

        public List<FeedbackEntry> FeedbackEntries = new List<FeedbackEntry>();
        
        /// <summary>
        /// The node is valid only if every step in every entry names a Blocker and the graph holds
        /// exactly one SimpleFeedbackNode. A null Pickup passes, but adding a second feedback node
        /// makes this check fail.
        /// </summary>
        protected override void Validate()
        {
            var hasInvalidStep = FeedbackEntries.Any(entry => entry.FeedbackSteps.Any(step => step.Blocker == null));
            IsValid = !hasInvalidStep && graph.GetAllNodesOfType<SimpleFeedbackNode>().Count == 1;
        }
    }
}
