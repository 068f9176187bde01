/*
 * Builds a puzzle from groups of hidden blockers, where each group cycles through its blockers and
 * the whole completes once every solution blocker is active at the same time. Init creates one
 * blocker per scene item and makes the first blocker of each group start when this component
 * begins. It also chains each blocker's completion to activating the next blocker in its group.
 * Solution blockers are kept in a shared requirements list: beginning removes one, completing puts
 * it back, and emptying the list completes the component, which then detaches those handlers and
 * hides the blockers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Assertions;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure  
{
    public class SimpleCombinationComponent : AdventureComponent, ITrackingCheckpoint
    {
        /// <summary>
        /// One inner list per group, in the order given to Init; the order inside a group is its
        /// cycle order.
        /// </summary>
        protected readonly List<List<SimpleBlockerComponent>> blockerGroupLookup = new List<List<SimpleBlockerComponent>>();
        /// <summary>
        /// Starts as every solution blocker; afterwards it holds the solution blockers that are not
        /// currently begun.
        /// </summary>
        protected readonly List<SimpleBlockerComponent> requirements = new List<SimpleBlockerComponent>();

        public IEnumerable<SimpleBlockerComponent> Blockers
        {
            get
            {
                // Flattens the groups in order, so cleanup reaches each blocker.
                return blockerGroupLookup.SelectMany(blockerGroup =>
                {
                    return blockerGroup;
                });
            }
        }

        [Inject]
        public InjectionService InjectionService { protected get; set; }

        public TrackingCheckpoint TrackingCheckpoint { get; private set; }

        public void Init(IEnumerable<List<AdventureSceneItem>> blockerGroups, List<AdventureSceneItem> solution, bool isTrackingCheckpoint)
        {
            CreateInternalComponents(blockerGroups, solution);
            SetupInternalComponents();

            TrackingCheckpoint = new TrackingCheckpoint(isTrackingCheckpoint);
        }

        private void CreateInternalComponents(IEnumerable<List<AdventureSceneItem>> blockerGroups, ICollection<AdventureSceneItem> solution)
        {
            foreach (List<AdventureSceneItem> blockerGroup in blockerGroups)
            {
                List<SimpleBlockerComponent> subGroup = new List<SimpleBlockerComponent>();

                foreach (AdventureSceneItem item in blockerGroup)
                {
                    // An item that is in the solution but in no group never becomes a requirement.
                    bool isSolution = solution.Contains(item);

                    SimpleBlockerComponent blocker = InjectionService.Inject(new SimpleBlockerComponent(item, string.Empty, HasHint(isSolution), false));
                    // Hidden at creation; only the activate commands wired below start blockers.
                    blocker.Hide();

                    subGroup.Add(blocker);

                    if (isSolution)
                    {
                        requirements.Add(blocker);
                    }
                }

                blockerGroupLookup.Add(subGroup);
            }
        }

        //this must be called in the init since the creation of the blockers
        protected virtual bool HasHint(bool isSolution) { return !isSolution; }

        private void SetupInternalComponents()
        {
            SetupStartItems();
            SetupBlockerConnections();
        }

        private void SetupStartItems()
        {
            // First throws on an empty group, so each group needs at least one item.
            blockerGroupLookup
                .Select(subGroup => subGroup.First())
                .ForEach(firstBlocker =>
                {
                    AddBeginCommand(InjectionService.Inject(new ActivateSimpleComponentCommand(firstBlocker)));
                });
        }

        protected virtual void SetupBlockerConnections()
        {
            foreach (List<SimpleBlockerComponent> subGroup in blockerGroupLookup)
            {
                for (int i = 0, count = subGroup.Count; i < count; i++)
                {
                    SimpleBlockerComponent currentBlocker = subGroup[i];
                    // The modulo wraps the last blocker back to the first: in a group of three,
                    // completing index 2 activates index 0, and a group of one reactivates itself.
                    SimpleBlockerComponent nextBlocker = subGroup[(i + 1) % count];

                    currentBlocker.AddCompleteCommand(InjectionService.Inject(new ActivateSimpleComponentCommand(nextBlocker)));

                    if (!requirements.Contains(currentBlocker)) continue;

                    currentBlocker.OnBegin += RemoveRequirement;
                    currentBlocker.OnComplete += AddRequirement;
                }
            }
        }

        protected void RemoveRequirement(AdventureComponent component)
        {
            requirements.Remove(component as SimpleBlockerComponent);

            // Only reached when a solution blocker begins, so completion happens at the moment the
            // last missing one begins.
            if (requirements.Count == 0)
            {
                Complete();
            }
        }

        private void AddRequirement(AdventureComponent component)
        {
            requirements.Add(component as SimpleBlockerComponent);
        }

        public override void Complete()
        {
            TrackingCheckpoint.Trigger();

            CleanupInternalComponents();

            base.Complete();
        }

        private void CleanupInternalComponents()
        {
            Blockers.ForEach(b =>
            {
                // Replacing the delegates drops the requirement handlers, so later begins or
                // completions cannot change requirements or call Complete again.
                b.OnBegin = delegate { };
                b.OnComplete = delegate { };

                HandleBlockerCleanup(b);
            });
        }

        protected virtual void HandleBlockerCleanup(SimpleBlockerComponent blocker)
        {
            blocker.Hide();
        }
    }
}
