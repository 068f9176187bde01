// Stands in for NodeCanvas's GraphOwner (NodeCanvas.Framework): the component that holds a graph bound to its scene, in the
// graph's serialized form with the scene objects its nodes refer to; the graph is deserialized when it is first asked for.
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class GraphOwner : MonoBehaviour
    {
        [SerializeField] string _serializedGraph;
        [SerializeField] List<Object> _objectReferences = new List<Object>();
        Graph deserialized;

        public Graph graph
        {
            get
            {
                if (deserialized == null && !string.IsNullOrEmpty(_serializedGraph))
                {
                    deserialized = new Graph();
                    deserialized.Deserialize(_serializedGraph, _objectReferences, true);
                }
                return deserialized;
            }
        }
    }
}
