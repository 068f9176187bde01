/*
 * Places whichever iso item is currently selected by building a PlaceIsoItemCommand, injecting its
 * dependencies through InjectionService and running it immediately.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tutorial {
    public class PlaceGardenChairsCommand : ICommand {

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        public void Execute() {
            var isoItem = IsoItemInteractionService.GetSelected();

            InjectionService.Inject(new PlaceIsoItemCommand(isoItem)).Execute();
        }
    }
}
