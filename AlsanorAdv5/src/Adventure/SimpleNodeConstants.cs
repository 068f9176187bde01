/*
 * Shared connection rules for the simple graph nodes. LinearTreeTypes lists the linear-tree node
 * types, CommandTypes lists the command nodes, and CompatibleTargets joins both as the default
 * allowed set. Each node's ValidateConnections calls AreConnectionsValid with a selector for the
 * node on the far side of each link.
 */
using Alsanor.Adv5.Core;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using UnityEngine;

using UnityEngine.UI;

namespace Alsanor.Adv5.Adventure
{
   
    public static class SimpleNodeConstants
    {
        public static readonly List<Type> LinearTreeTypes = new List<Type>
        {
            typeof(SimpleLineNode),
            typeof(SimpleBlockerNode),
            typeof(SimplePickupNode),
            typeof(SimpleCombinationNode),
            typeof(SimpleMultipleChoiceNode),
            typeof(SimpleCombinePickupsNode),
            typeof(SimpleBranchNode),
            typeof(SimpleSceneNode),
            typeof(SimpleCompleteSceneNode)
        };

        private static readonly List<Type> CommandTypes = new List<Type>
        {
            typeof(ShowSimpleInteractableNode),
            typeof(HideSimpleInteractableNode),
            typeof(HideSimpleNoteUINode)
        };

        /// <summary>
        /// Static initialisers run in text order, so both lists above already exist here.
        /// </summary>
        public static readonly List<Type> CompatibleTargets = LinearTreeTypes.Concat(CommandTypes).ToList();
        
        public const int InConnections = 1;
        public const int OutConnections = 4;
        public const string Category = "Simple Nodes";
        public const string CommandCategory = Category + "/Commands";
        
        /// <summary>
        /// Requires exactly one neighbour whose type is in both LinearTreeTypes and the targets,
        /// and at most one neighbour per command type, each in the targets; other types are
        /// ignored. Example: a line node plus two show-interactable nodes gives a count of 1 but a
        /// command group of 2, so the result is false. No links give a count of 0, so the result is
        /// also false.
        /// </summary>
        public static bool AreConnectionsValid(List<Connection> connections, Func<Connection, Node> selector, List<Type> compatibleTargets = null)
        {
            var targets = compatibleTargets ?? CompatibleTargets;
            
            var oneLinearTreeNodeValid = connections
                .Select(selector)
                .Count(node => LinearTreeTypes.Contains(node.GetType()) && targets.Contains(node.GetType())) == 1;
            
            var commandsValid = connections
                .Select(selector)
                .Where(c => CommandTypes.Contains(c.GetType()))
                .GroupBy(c => c.GetType())
                .Select(g => new {type = g.Key, amount = g.Count()})
                .All(result => targets.Contains(result.type) && result.amount <= 1);
            
            return oneLinearTreeNodeValid && commandsValid;
        }
    }
}
