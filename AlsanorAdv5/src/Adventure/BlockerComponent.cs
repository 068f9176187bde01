using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// An item in the way. Without a requirement a tap clears it; with one, it clears only when the
    /// required pickup is used on it, and a tap shows the line for what the player carries.
    /// </summary>
    public class BlockerComponent : InteractableComponent
    {
        private readonly Dictionary<PickupComponent, LineComponent> pickupLines = new Dictionary<PickupComponent, LineComponent>();

        public BlockerComponent(AdventureSceneItem item, string noteText, bool hasHint, bool isTrackingCheckpoint)
            : base(item, noteText, hasHint, isTrackingCheckpoint)
        {
        }

        public PickupComponent Requirement { get; private set; }

        /// <summary>
        /// The line for a tap when no collected pickup has a line of its own.
        /// </summary>
        public LineComponent RequirementLine { get; set; }

        public void SetRequirement(PickupComponent pickup)
        {
            Requirement = pickup;
        }

        public void AddPickupLine(PickupComponent pickup, LineComponent line)
        {
            pickupLines[pickup] = line;
        }

        public bool HasRequirement()
        {
            return Requirement != null;
        }

        public bool HasRequirementLine()
        {
            return RequirementLine != null || pickupLines.Count > 0;
        }

        public LineComponent GetBlockerLineForCollectedPickups(List<PickupComponent> collected)
        {
            PickupComponent pickup = collected.LastOrDefault(p => pickupLines.ContainsKey(p));
            return pickup != null ? pickupLines[pickup] : RequirementLine;
        }

        /// <summary>
        /// Using the required pickup on the blocker meets the requirement and clears it.
        /// </summary>
        public bool TryUse(PickupComponent pickup)
        {
            if (!IsActive || pickup != Requirement)
            {
                return false;
            }
            Requirement = null;
            Complete();
            return true;
        }
    }
}
