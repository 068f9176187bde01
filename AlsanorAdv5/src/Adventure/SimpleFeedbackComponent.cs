/*
 * Shows feedback lines on a scene item, chosen by which blocker is active and which pickup, if
 * any, is used on it. UpdateActiveConditions narrows the configured conditions to the active
 * blocker. ExecuteLines picks one of those and reports whether it found one, and DisplayLines
 * chains the chosen lines and plays them from the first.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Adventure
{
    public class SimpleFeedbackComponent
    {
        private readonly AdventureSceneItem item;
        private readonly List<SimpleFeedbackCondition> allConditions;
        private List<SimpleFeedbackCondition> activeConditions;

        public SimpleFeedbackComponent(AdventureSceneItem item, List<SimpleFeedbackCondition> allConditions)
        {
            this.item = item;
            this.allConditions = allConditions;

            // The item is renamed and switched on at construction; its collider is managed later
            // by UpdateActiveConditions.
            item.name = item.name + " (Feedback)";
            item.gameObject.SetActive(true);
        }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public void UpdateActiveConditions(AdventureSceneItem activeBlocker)
        {
            List<SimpleFeedbackCondition> conditions =
                allConditions
                .Where(condition => condition.Blocker == activeBlocker)
                .ToList();

            // A blocker with no matching conditions leaves the previous active set and the
            // collider state unchanged.
            if (conditions.Any())
            {
                activeConditions = conditions;
                // The collider is on only when some matching condition has lines to show.
                item.Collider.enabled = activeConditions.Any(condition => condition.Lines.Any());
            }
        }

        public bool ExecuteLines(AdventureSceneItem pickupItem = null)
        {
            Coroutines.OptionalResult<SimpleFeedbackCondition> activeCondition = GetActiveCondition(pickupItem);

            bool hasCondition = activeCondition.HasValue;

            if (hasCondition)
            {
                DisplayLines(activeCondition);
            }

            // True when a condition matched, even one whose list of lines is empty.
            return hasCondition;
        }

        private SimpleFeedbackCondition GetActiveCondition(AdventureSceneItem pickup)
        {
            if (activeConditions.IsNullOrEmpty())
            {
                return null;
            }

            // With a pickup, the first condition naming that pickup wins; without one, only
            // conditions that name no pickup can match.
            return pickup != null
                ? activeConditions.FirstOrDefault(condition => AssertExtensions.IsNotNull(condition.Pickup) && condition.Pickup == pickup)
                : activeConditions.FirstOrDefault(condition => condition.Pickup == null);

        }

        private void DisplayLines(Coroutines.OptionalResult<SimpleFeedbackCondition> activeCondition)
        {
            List<LineComponent> feedback = activeCondition.Value.Lines.Select(line => new LineComponent(line, null, false)).ToList();

            for (int i = 0; i < feedback.Count; i++)
            {
                LineComponent rootComponent = feedback[i];
                int next = i + 1;

                if (next < feedback.Count)
                {
                    // Linking each line to the next lets the single command started on the first
                    // line play them all in order.
                    rootComponent.next = feedback[next];
                }
            }

            // A matched condition with no lines displays nothing.
            if (feedback.Count == 0)
            {
                return;
            }

            DisplayLineCommand command = InjectionService.Inject(new DisplayLineCommand(feedback.First()));
            command.Execute();
        }

    }
}
