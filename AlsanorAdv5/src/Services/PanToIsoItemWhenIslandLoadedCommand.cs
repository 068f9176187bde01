/*
 * Pans the camera focus to an iso item once the island scene controller is available. Execute
 * waits for the IslandController scene. It then runs the base FocusIsoItemCommand behaviour, but
 * only when the popup loader has no entries.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class PanToIsoItemWhenIslandLoadedCommand : FocusIsoItemCommand
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public PanToIsoItemWhenIslandLoadedCommand(IsoItemState isoItem, float zoomNormalised, float zoomSpeed, float centerSpeed) : base(isoItem, zoomNormalised, zoomSpeed, centerSpeed)
        {
        }

        public PanToIsoItemWhenIslandLoadedCommand(IsoItemState isoItem) : base(isoItem)
        {
        }

        public override void Execute()
        {
            InjectionService.Inject(new WaitForSceneControllerCommand(typeof(IslandController))).Execute()
                .ContinueWith(() =>
                {
                    TryPanToIsoItem();
                }).StartAndCatch();
        }

        private void TryPanToIsoItem()
        {
            // If a popup is open at that moment, the pan is skipped and is not tried again later.
            if (!PopupLoader.HasEntries())
            {
                base.Execute();
            }
        }
    }
}
