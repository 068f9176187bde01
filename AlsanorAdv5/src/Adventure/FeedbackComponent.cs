/*
 * Shows dialogue feedback for one scene item, depending on which blocker is active and which
 * pickup, if any, is used. UpdateActiveConditions must run with a matching blocker before
 * ExecuteLines, because it fills activeConditions. ExecuteLines picks one condition, turns its
 * text lines into a linked chain of LineComponents and starts the first through an injected
 * DisplayLineCommand. InjectionService must be injected before lines are displayed.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Adventure
{
    public class FeedbackComponent
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        readonly AdventureSceneItem item;
        readonly System.Collections.Generic.List<FeedbackCondition> allConditions;
        System.Collections.Generic.List<FeedbackCondition> activeConditions;

        public FeedbackComponent(AdventureSceneItem item, System.Collections.Generic.List<FeedbackCondition> allConditions)
        {
            this.item = item;
            this.allConditions = allConditions;

            // The item is renamed with a " (Feedback)" suffix and made active as soon as the
            // component is built.
            item.name = item.name + " (Feedback)";
            item.gameObject.SetActive(true);
        }


        public void UpdateActiveConditions(AdventureSceneItem activeBlocker)
        {
            // enable only the feedback depending on the active blocker
            var newActiveConditions = allConditions.Where(condition => condition.Blocker == activeBlocker).ToList();
            // If no condition names this blocker, the previous active set and collider state are
            // left as they were instead of being cleared.
            if (newActiveConditions.Any())
            {
                activeConditions = newActiveConditions;
                // The item is clickable only if at least one active condition has a line to show.
                item.Collider.enabled = activeConditions.Any(condition => condition.Lines.Any());
            }
        }

        /// <summary>
        /// Returns true whenever a condition matched, even one with no lines, so the caller can
        /// tell a match from no feedback at all.
        /// </summary>
        public bool ExecuteLines(AdventureSceneItem pickupItem = null)
        {
            OptionalResult<FeedbackCondition> activeCondition = GetActiveCondition(pickupItem);
            var hasFeedback = activeCondition.HasValue;
            if (hasFeedback)
            {
                DisplayLines(activeCondition);
            }
            return hasFeedback;
        }

        FeedbackCondition GetActiveCondition(AdventureSceneItem pickup)
        {
            // With no pickup, the first condition that has no Pickup is chosen; with a pickup, the
            // first condition naming that exact pickup. Order in the source list decides ties.
            return pickup == null
                ? activeConditions.FirstOrDefault(condition => condition.Pickup == null)  // case for completing a blocker
                : activeConditions.FirstOrDefault(condition => condition.Pickup.IsNotNull() && condition.Pickup == pickup);   // case for using a pickup
        }

        void DisplayLines(OptionalResult<FeedbackCondition> activeCondition)
        {
            var lineComponents = activeCondition.Value.Lines.Select(line => new LineComponent(line)).ToList();
            // Each component points to the one after it; for three lines, 0 links to 1 and 1 links
            // to 2, while the last gets no next.
            for (var i = 0; i < lineComponents.Count; i++)
            {
                var lineComponent = lineComponents[i];
                var nextIndex = i + 1;
                if (nextIndex < lineComponents.Count) {
                    lineComponent.next = lineComponents[nextIndex];
                }
            }

            // A matched condition with no lines displays nothing.
            if (lineComponents.Count == 0)
            {
                return;
            }

            var displayLineCommand = InjectionService.Inject(new DisplayLineCommand(lineComponents[0]));
            displayLineCommand.Execute();
        }
    }
}
