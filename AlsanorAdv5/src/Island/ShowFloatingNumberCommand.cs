/*
 * Turns a list of resource amounts into signed strings. It spawns them, or queues them with the
 * floating text controller, at the centre of an item's grid footprint, raised by an offset that
 * the controller gives for the item's size.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Shows the resources an item gave or took ("+10", "-5") as floating numbers above it,
    /// higher for bigger items; amounts of zero are left out.
    /// </summary>
    public class ShowFloatingNumberCommand : ICommand
    {
        private readonly List<DooberResource> resources;
        private readonly IsoItemState isoItem;

        [Inject] public FloatingTextController FloatingTextController { private get; set; }

        public ShowFloatingNumberCommand(List<DooberResource> resources, IsoItemState isoItem)
        {
            this.resources = resources;
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            // The resources keep their order, and zero is filtered out before formatting, so "+0"
            // never appears; a negative amount keeps its own minus sign.
            var texts = resources
                .Where(resource => resource.Amount != 0)
                .Select(resource => resource.Amount > 0 ? "+" + resource.Amount : resource.Amount.ToString())
                .ToList();
            // Nothing is spawned when every amount was zero or the list was empty.
            if (texts.Count == 0)
            {
                return;
            }
            // An item without a config is treated as size 1, both for the centre and for the
            // offset.
            var size = isoItem.Config != null ? isoItem.Config.Size : 1;
            var position = Grid.WorldPositionUsingAlignment(isoItem.Origin, size, Alignment.Center) + FloatingTextController.GetItemOffsetForSize(size);
            FloatingTextController.SpawnOrQueue(position, texts);
        }
    }
}
