/*
 * Finish node with at most one incoming and one outgoing connection. Its single outgoing
 * connection must reach a valid SceneNode, and its label is that scene object's name.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using ParadoxNotion.Design;

    [Name("Finish Scene")]
    [Description("Mark the scene to be finished after the ingoing node is completed.")]
    [Category("Adventure5")]
    public class CompleteSceneNode : AdventureNode
    {
        public override int maxInConnections
        {
            get { return 1; }
        }

        public override int maxOutConnections
        {
            get { return 1; }
        }

        public override bool allowAsPrime
        {
            get
            {
                return false;
            }
        }

        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(SceneNode));
                return validOutTargets;
            }
        }

        /// <summary>
        /// Replaces the base check. Only the first connection matters, since maxOutConnections is
        /// 1. It must target a SceneNode whose Scene is set; a missing or other target makes the
        /// node invalid.
        /// </summary>
        protected override void ValidateConnections()
        {
            if (outConnections.Count > 0)
            {
                var sceneNode = outConnections[0].targetNode as SceneNode;
                AreConnectionsValid = sceneNode != null && sceneNode.IsValid;
            }
            else
            {
                AreConnectionsValid = false;
            }
        }

        protected override string GetValidLabelText()
        {
            // Requires the state ValidateConnections accepts: an outgoing SceneNode with an
            // assigned Scene. Otherwise the index or the name read throws.
            var sceneNode = (outConnections[0].targetNode as SceneNode);
            return sceneNode.Scene.name;
        }

        protected override string GetLabelTextColor()
        {
            return "#D86265";
        }
    }
}
