/*
 * Links a blocker and an optional pickup to the lines to show.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Adventure
{
    public class FeedbackCondition
    {
        public AdventureSceneItem Blocker;
        public AdventureSceneItem Pickup;
        public List<string> Lines;
    }
}
