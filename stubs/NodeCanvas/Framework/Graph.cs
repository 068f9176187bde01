// Stands in for NodeCanvas's Graph (NodeCanvas.Framework): holds the nodes, connects them within their limits, names the prime node,
// validates every node, and is restored from its serialized form (Deserialize).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace NodeCanvas.Framework
{
    public class Graph
    {
        public List<Node> allNodes { get; } = new List<Node>();

        /// <summary>The node that the graph starts from: the first node added that allows it.</summary>
        public Node primeNode { get; private set; }

        public Node AddNode(Node node)
        {
            node.graph = this;
            allNodes.Add(node);
            if (primeNode == null && node.allowAsPrime) primeNode = node;
            return node;
        }

        /// <summary>Links source to target; null when either is at its limit of connections or the link exists already.</summary>
        public Connection ConnectNodes(Node source, Node target)
        {
            if (source == target || source.outConnections.Any(c => c.targetNode == target)) return null;
            if (source.maxOutConnections != -1 && source.outConnections.Count >= source.maxOutConnections) return null;
            if (target.maxInConnections != -1 && target.inConnections.Count >= target.maxInConnections) return null;
            var connection = new Connection(source, target);
            source.outConnections.Add(connection);
            target.inConnections.Add(connection);
            return connection;
        }

        public List<T> GetAllNodesOfType<T>() where T : Node => allNodes.OfType<T>().ToList();

        /// <summary>
        /// Restores the nodes and connections of the serialized graph: {"nodes": [{"$type": "&lt;node type's full or short name&gt;",
        /// "&lt;field&gt;": &lt;value&gt;, ...}, ...], "connections": [[&lt;source node's index&gt;, &lt;target node's index&gt;], ...]}.
        /// Values are read as a scene file's are; a field of an engine object holds the index of the object in objectReferences
        /// (a GameObject there stands for its component of the field's type). With validate, every node then checks itself.
        /// </summary>
        public bool Deserialize(string serializedGraph, List<UnityEngine.Object> objectReferences, bool validate)
        {
            using var doc = JsonDocument.Parse(serializedGraph);
            Func<JsonElement, Type, UnityEngine.Object> reference = (index, type) =>
            {
                var o = objectReferences[index.GetInt32()];
                return o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : o;
            };
            foreach (var entry in doc.RootElement.GetProperty("nodes").EnumerateArray())
            {
                var typeName = entry.GetProperty("$type").GetString();
                var node = (Node)Activator.CreateInstance(SceneFile.FindType(typeName, typeof(Node)) ?? throw new InvalidDataException("no node type " + typeName));
                foreach (var p in entry.EnumerateObject().Where(p => p.Name != "$type"))
                {
                    var field = node.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public) ?? throw new InvalidDataException("no field " + p.Name + " in " + typeName);
                    field.SetValue(node, SceneFile.ReadValue(p.Value, field.FieldType, reference));
                }
                AddNode(node);
            }
            if (doc.RootElement.TryGetProperty("connections", out var connections))
                foreach (var pair in connections.EnumerateArray())
                {
                    Node source = allNodes[pair[0].GetInt32()], target = allNodes[pair[1].GetInt32()];
                    if (ConnectNodes(source, target) == null) Debug.LogWarning("The connection " + source.name + " -> " + target.name + " is not allowed.");
                }
            if (validate) Validate();
            return true;
        }

        /// <summary>Lets every node check itself against this graph.</summary>
        public void Validate()
        {
            foreach (var node in allNodes.ToList())
                node.OnValidate(this);
        }
    }
}
