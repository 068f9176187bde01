using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using NodeCanvas.Framework;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The graph asset of an adventure scene bundle ("&lt;scene id&gt;.json"): the scene's items, the
    /// nodes of its graph (the first node that may start a graph, a scene, is where it starts),
    /// the links between them as pairs of node ids, and the feedback lines of items by the blocker
    /// that is live and the pickup used on them.
    /// </summary>
    public class AdventureSceneLayout
    {
        [JsonProperty("items")]
        public List<string> Items = new List<string>();

        [JsonProperty("nodes")]
        public List<NodeEntry> Nodes = new List<NodeEntry>();

        [JsonProperty("links")]
        public List<string[]> Links = new List<string[]>();

        [JsonProperty("feedback")]
        public List<FeedbackEntry> FeedbackEntries = new List<FeedbackEntry>();

        private readonly Dictionary<BlockerNode, string> requirementLines = new Dictionary<BlockerNode, string>();

        public static AdventureSceneLayout Parse(string json)
        {
            return JsonConvert.DeserializeObject<AdventureSceneLayout>(json);
        }

        /// <summary>
        /// Every item of the scene: those listed and those the nodes name.
        /// </summary>
        public List<string> ItemNames()
        {
            return Items.Concat(Nodes.Select(node => node.Item))
                .Concat(FeedbackEntries.Select(entry => entry.Item))
                .Where(name => !string.IsNullOrEmpty(name))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// The line a blocker says when it is tapped before its pickup is used on it.
        /// </summary>
        public string RequirementLine(BlockerNode node)
        {
            string line;
            return requirementLines.TryGetValue(node, out line) ? line : null;
        }

        /// <summary>
        /// The graph over the items under scene; a scene node stands for the child of scene of its
        /// name, or scene itself.
        /// </summary>
        public Graph BuildGraph(GameObject scene)
        {
            var graph = new Graph();
            var nodes = new Dictionary<string, Node>();
            foreach (var entry in Nodes)
            {
                nodes[entry.Id] = graph.AddNode(CreateNode(entry, scene));
            }

            foreach (var link in Links)
            {
                if (graph.ConnectNodes(nodes[link[0]], nodes[link[1]]) == null)
                {
                    throw new InvalidOperationException(string.Format("The link {0} -> {1} is not allowed.", link[0], link[1]));
                }
            }

            return graph;
        }

        /// <summary>
        /// The feedback conditions of each item with feedback.
        /// </summary>
        public Dictionary<AdventureSceneItem, List<SimpleFeedbackCondition>> Feedback(GameObject scene)
        {
            return FeedbackEntries.GroupBy(entry => entry.Item).ToDictionary(
                group => FindItem(scene, group.Key),
                group => group.Select(entry => new SimpleFeedbackCondition
                {
                    Blocker = FindItem(scene, entry.Blocker),
                    Pickup = FindItem(scene, entry.Pickup),
                    Lines = entry.Lines
                }).ToList());
        }

        private Node CreateNode(NodeEntry entry, GameObject scene)
        {
            switch (entry.Type)
            {
                case "scene":
                    var sceneObject = scene.transform.Find(entry.Scene ?? string.Empty);
                    return new SceneNode { Scene = sceneObject != null ? sceneObject.gameObject : scene, IsTrackingCheckpoint = entry.Checkpoint };
                case "command":
                    return new CommandNode { Type = (CommandNode.CommandType)Enum.Parse(typeof(CommandNode.CommandType), entry.Command) };
                case "pickup":
                    return Interactable(new PickupNode(), entry, scene);
                case "blocker":
                    var blocker = Interactable(new BlockerNode(), entry, scene);
                    requirementLines[blocker] = entry.Text;
                    return blocker;
                case "line":
                    return new LineNode { LocalizationString = entry.Text, AdventureSceneItem = FindItem(scene, entry.Item), IsTrackingCheckpoint = entry.Checkpoint };
                case "combine":
                    return new CombinePickupsNode();
                case "gate":
                    return new GateNode();
                case "complete":
                    return new CompleteSceneNode();
                case "hide_note":
                    return new HideNoteUINode();
                case "choice":
                    return new MultipleChoiceNode
                    {
                        Question = entry.Text,
                        Answers = entry.Answers,
                        CorrectAnswer = (MultipleChoiceComponent.AnswerIndex)Enum.Parse(typeof(MultipleChoiceComponent.AnswerIndex), entry.Correct),
                        EnergyPerIncorrectAnswer = entry.Energy
                    };
                default:
                    throw new InvalidOperationException("Unknown adventure node type " + entry.Type);
            }
        }

        private static T Interactable<T>(T node, NodeEntry entry, GameObject scene) where T : InteractableNode
        {
            node.AdventureSceneItem = FindItem(scene, entry.Item);
            node.HasHint = entry.Hint;
            node.IsTrackingCheckpoint = entry.Checkpoint;
            node.NoteText = entry.Note ?? string.Empty;
            return node;
        }

        private static AdventureSceneItem FindItem(GameObject scene, string name)
        {
            return string.IsNullOrEmpty(name)
                ? null
                : scene.GetComponentsInChildren<AdventureSceneItem>(true).FirstOrDefault(item => item.name == name);
        }

        public class NodeEntry
        {
            [JsonProperty("id")]
            public string Id;

            /// <summary>
            /// scene, command, pickup, blocker, line, combine, gate, complete, hide_note or choice.
            /// </summary>
            [JsonProperty("type")]
            public string Type;

            [JsonProperty("item")]
            public string Item;

            [JsonProperty("scene")]
            public string Scene;

            /// <summary>
            /// A CommandNode.CommandType name.
            /// </summary>
            [JsonProperty("command")]
            public string Command;

            /// <summary>
            /// The localisation key of a line or a question, or of a blocker's line for a tap
            /// before its pickup is used on it.
            /// </summary>
            [JsonProperty("text")]
            public string Text;

            [JsonProperty("note")]
            public string Note;

            [JsonProperty("hint")]
            public bool Hint;

            [JsonProperty("checkpoint")]
            public bool Checkpoint;

            [JsonProperty("answers")]
            public List<string> Answers = new List<string>();

            /// <summary>
            /// A, B or C.
            /// </summary>
            [JsonProperty("correct")]
            public string Correct = "NotSet";

            [JsonProperty("energy")]
            public int Energy = 1;
        }

        public class FeedbackEntry
        {
            [JsonProperty("item")]
            public string Item;

            [JsonProperty("blocker")]
            public string Blocker;

            [JsonProperty("pickup")]
            public string Pickup;

            [JsonProperty("lines")]
            public List<string> Lines = new List<string>();
        }
    }
}
