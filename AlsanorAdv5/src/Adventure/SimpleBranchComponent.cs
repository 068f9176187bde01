/*
 * Builds a combination puzzle from branch flows. Each flow's blockers form one group, and the
 * blockers of flows marked as solutions form the solution passed to the base Init. Within each
 * group, completing a blocker begins the next one through an injected command, so each branch
 * plays in order. Blockers that are requirements also call RemoveRequirement when they complete.
 */
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Adventure
{
    public class SimpleBranchComponent : SimpleCombinationComponent
    {
        public void Init(List<SimpleBranchFlow> flows,
            bool isTrackingCheckpoint)
        {
            Init(flows.Select(e => e.Blockers),
                GetSolution(flows),
                isTrackingCheckpoint);
        }

        private static List<AdventureSceneItem> GetSolution(IEnumerable<SimpleBranchFlow> flows)
        {
            return flows
                .Where(branch => branch.IsSolution)
                .SelectMany(branch => branch.Blockers)
                .ToList();
        }

        /// <summary>
        /// Only blockers belonging to solution flows get a hint.
        /// </summary>
        protected override bool HasHint(bool isSolution)
        {
            return isSolution;
        }

        protected override void SetupBlockerConnections()
        {
            foreach (List<SimpleBlockerComponent> branch in blockerGroupLookup)
            {
                for (int i = 0; i < branch.Count; i++)
                {
                    SimpleBlockerComponent blocker = branch[i];
                    // The last blocker in a branch has no successor, so its completion starts
                    // nothing further here.
                    var next = i + 1 < branch.Count ? branch[i + 1] : null;

                    if (next != null)
                    {
                        blocker.AddCompleteCommand(
                            InjectionService.Inject(new ActivateSimpleComponentCommand(next)));
                    }

                    if (requirements.Contains(blocker))
                    {
                        blocker.OnComplete += RemoveRequirement;
                    }
                }
            }
        }

        /// <summary>
        /// Cleanup only disables the collider, which stops further interaction with the blocker.
        /// </summary>
        protected override void HandleBlockerCleanup(SimpleBlockerComponent blocker)
        {
            blocker.Item.Collider.enabled = false;
        }
    }
}
