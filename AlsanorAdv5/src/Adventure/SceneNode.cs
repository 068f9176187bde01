/*
 * Scene node that wraps a scene GameObject and may be the tree's prime node. It is valid once the
 * object is assigned, links only to Command, CompleteScene and Pickup nodes, and labels itself
 * with the object's name and an optional checkpoint marker.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using ParadoxNotion.Design;
    using UnityEngine;

    [Name("Scene")]
    [Description("Scenes are containers for interactable objects.")]
    [Category("Adventure5")]
    public class SceneNode : AdventureNode
    {
        public GameObject Scene;
        public bool IsTrackingCheckpoint;

        public override int maxInConnections
        {
            get{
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

        public override bool allowAsPrime
        {
            // SceneNode and CommandNode are the types here that may serve as the prime node.
            get {
                return true;
            }
        }

        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(CommandNode));
                validOutTargets.Add(typeof(CompleteSceneNode));
                validOutTargets.Add(typeof(PickupNode));
                return validOutTargets;
            }
        }

        /// <summary>
        /// A CompleteSceneNode accepts this node as a target only while this check holds.
        /// </summary>
        protected override void Validate()
        {
            IsValid = Scene != null;
        }

        protected override string GetValidLabelText()
        {
            // Requires Scene to be set.
            var labelText = Scene.name;
            if(IsTrackingCheckpoint)
                labelText += "\r\n<color=#9478c3>checkpoint</color>";
            return labelText;
        }

        protected override string GetLabelTextColor()
        {
            return "#D84750";
        }
    }
}
