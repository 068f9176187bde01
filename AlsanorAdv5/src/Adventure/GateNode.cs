namespace Alsanor.Adv5.Adventure
{
    using System;
    using System.Collections.Generic;
    using ParadoxNotion.Design;

    /// <summary>
    /// Waits for every incoming pickup or blocker before it passes on (GateComponent at run time).
    /// </summary>
    [Name("Gate")]
    [Category("Adventure5")]
    [Description("Passes on once all ingoing items are done.")]
    public class GateNode : AdventureNode
    {
        protected override List<Type> outConnectionTargetTypes
        {
            get
            {
                var validOutTargets = new List<Type>();
                validOutTargets.Add(typeof(CommandNode));
                validOutTargets.Add(typeof(LineNode));
                validOutTargets.Add(typeof(CompleteSceneNode));
                validOutTargets.Add(typeof(PickupNode));
                validOutTargets.Add(typeof(BlockerNode));
                return validOutTargets;
            }
        }
    }
}
