/*
 * Tracks a set of interactable requirements, each registered with a false flag.
 * AddRequiredComponent sets one flag true and completes the gate as soon as every flag is true,
 * while RemoveRequiredComponent sets it back to false. Completion hides each requirement and fires
 * its OnComplete, then completes the gate itself, then completes the outgoing component if one was
 * set.
 */
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Adventure
{
    public class GateComponent : AdventureComponent
    {
        InteractableComponent outgoingComponent;

        private readonly Dictionary<InteractableComponent, bool> requirements = new Dictionary<InteractableComponent, bool>();

        public void SetOutgoingComponent(InteractableComponent outgoingComponent)
        {
            this.outgoingComponent = outgoingComponent;
        }

        public void SetRequirements(List<InteractableComponent> requirements)
        {
            // Clearing first replaces any earlier requirement set; Add throws if the list holds
            // the same component twice.
            this.requirements.Clear();

            foreach (InteractableComponent item in requirements)
            {
                this.requirements.Add(item, false);
            }
        }

        public void AddRequiredComponent(AdventureComponent component)
        {
            SetRequirementActive(component, true);

            if (AllRequirementsMet())
            {
                Complete();
            }
        }

        public void RemoveRequiredComponent(AdventureComponent component)
        {
            SetRequirementActive(component, false);
        }

        public override void Complete()
        {
            for (int i = 0; i < requirements.Count; i++)
            {
                KeyValuePair<InteractableComponent, bool> requirement = requirements.ElementAt(i);
                requirement.Key.Hide();
                requirement.Key.OnComplete(requirement.Key);
            }

            base.Complete();

            outgoingComponent?.Complete();
        }

        private void SetRequirementActive(AdventureComponent requirement, bool active)
        {
            // The cast throws for a component that is not an InteractableComponent. The indexer
            // adds a missing key, so an unregistered component becomes a new requirement.
            requirements[(InteractableComponent)requirement] = active;
        }

        /// <summary>
        /// An empty requirement set counts as met and returns true.
        /// </summary>
        public bool AllRequirementsMet()
        {
            foreach (var condition in requirements.Values)
            {
                if (!condition)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
