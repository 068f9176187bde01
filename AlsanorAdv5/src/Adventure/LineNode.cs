/*
 * Dialogue line node with one incoming and up to ten outgoing connections. It may end a branch,
 * and it may lead only to Command, Line or CompleteScene nodes. Its label shows the quoted
 * LocalizationString, then the optional scene item's name and a checkpoint marker. IsValid comes
 * from the base Validate.
 */
namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;

    using ParadoxNotion.Design;

    using UnityEngine;

    [Name("Line")]
    [Description("")]
    [Category("Adventure5")]
    public class LineNode : AdventureNode
    {
        /// <summary>
        /// Shown in the label wrapped in single quotes.
        /// </summary>
        public string LocalizationString;
        public bool IsTrackingCheckpoint;
        public AdventureSceneItem AdventureSceneItem;

        public override int maxInConnections
        {
            get
            {
                return 1;
            }
        }

        public override int maxOutConnections
        {
            get
            {
                return 10;
            }
        }

        public override bool allowAsPrime
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// With no outgoing connections the base check returns this value, so a line may end a
        /// branch.
        /// </summary>
        protected override bool canBeLeafNode
        {
            get
            {
                return true;
            }
        }

        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(CommandNode));
                validOutTargets.Add(typeof(LineNode));
                validOutTargets.Add(typeof(CompleteSceneNode));
                return validOutTargets;
            }
        }

        /// <summary>
        /// Example: LocalizationString "intro_1" with no item and no checkpoint gives the label
        /// "'intro_1'". Setting an item adds a second, coloured line with its name.
        /// </summary>
        protected override string GetValidLabelText()
        {
            var labelString = string.Format("'{0}'", LocalizationString);
            if (AdventureSceneItem != null)
            {
                labelString += string.Format("\r\n <color=#00C081>{0}</color>", AdventureSceneItem.name);
            }
            if (IsTrackingCheckpoint)
                labelString += "\r\n<color=#9478c3>checkpoint</color>";
            return labelString;
        }

        protected override string GetLabelTextColor()
        {
            return "#C6C169";
        }
    }
}
