/*
 * A command that spawns or queues a floating TEST label above every non-null item in the current
 * iso item list. Each label is placed at the item's grid origin, shifted by an offset based on the
 * item's size.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Settings
{
    public class SpawnFloatingTextForAllItems : ICommand
    {
        [Inject]
        public IsoItemStateService IsoItemStateService { get; set; }

        [Inject]
        public FloatingTextController FloatingTextController { get; set; }

        public void Execute()
        {
            foreach (IsoItemState item in IsoItemStateService.CurrentIsoItems)
            {
                if (item == null)
                {
                    continue;
                }
                var position = Grid.GridToWorldPosition(item.Origin);
                position += FloatingTextController.GetItemOffsetForSize(item.Config.Size);
                // Depth is set to zero after the offset is added, so every label sits on the same
                // plane.
                position.z = 0;

                FloatingTextController.SpawnOrQueue(position, new List<string> { "TEST" });
            }
        }
    }
}
