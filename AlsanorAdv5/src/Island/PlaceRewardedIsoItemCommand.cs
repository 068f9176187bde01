using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary> Shows a rewarded <see cref="IsoItem"/> placement flow. </summary>
    public class PlaceRewardedIsoItemCommand : ICommandAsync
    {
        private readonly string isoItemId;

        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject] public EventSystemService EventSystemService { private get; set; }

        [Inject] public InjectionService InjectionService { private get; set; }

        public PlaceRewardedIsoItemCommand(string isoItemId)
        {
            this.isoItemId = isoItemId;
        }

        /// <summary>
        /// Placement mode has to be entered before input returns, so the tap that triggered the
        /// reward cannot act on the island meanwhile.
        /// </summary>
        public IEnumerator Execute()
        {
            // The item starts at the grid cell under the screen centre; the storage command moves
            // it elsewhere if that spot is blocked.
            var centerPosition = Grid.ScreenCenterToGridPosition(IslandIsometryController.SceneRoot.IsoCamera);
            // The config lookup has to succeed; Value is read without checking.
            var optional = IsoItemConfigService.GetConfig(this.isoItemId);

            return Empty()
                .ContinueWith(() => { EventSystemService.DisableEventSystem(); })
                .ContinueWith(() =>
                {
                    // this needs to be here in this order because placement mode
                    // is entered there and modifications are enqueued in the state savemanager
                    // after wait for half second and save the state.
                    InjectionService.Inject<EnterStoragePlacementModeCommand>(
                        new EnterStoragePlacementModeCommand(optional.Value.Id, true, centerPosition)).Execute();
                })
                .ContinueWith(() => AwaitConstants.WaitHalfSecond)
                .ContinueWith(() => { EventSystemService.EnableEventSystem(); });
        }
    }
}
