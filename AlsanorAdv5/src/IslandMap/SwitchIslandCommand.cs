/*
 * Moves the player from the current island to newIsland. It tears down the current island's item
 * and region views, unloads its scene and switches the saved game state. It then rebuilds the grid
 * map, iso item views, scene and tooltips for the new island. The bool from
 * SwitchIslandGameStateCommand is passed through to the end, where true unlocks the first region.
 * When CanSwitchTo rejects newIsland, nothing is disposed or unloaded.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class SwitchIslandCommand : ICommandAsync
    {
        private readonly IslandId newIsland;

        public SwitchIslandCommand(IslandId newIsland)
        {
            this.newIsland = newIsland;
        }

        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        [Inject] public IsometryRegionsController IsometryRegionsController { private get; set; }

        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject] public SceneLoader SceneLoader { private get; set; }

        [Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }

        [Inject] public InjectionService InjectionService { private get; set; }
        
        [Inject] public IslandStateService IslandStateService  { private get; set; }

        [Inject] public IsoItemStateService IsoItemStateService  { private get; set; }

        [Inject] public IslandIsoItemDownloader IsoItemDownloader { private get; set; }
        
        public IEnumerator Execute()
        {
            if (!IslandStateService.CanSwitchTo(newIsland))
            {
                return Coroutines.Empty();
            }
            // The current island's item and region views are disposed before its scene unloads;
            // CreateIsoItemViews builds the new island's views later.
            IsoItemViewControllerService.SafeDispose();
            IsometryRegionsController.SafeDispose();
            // The scene to unload is taken from State.CurrentIsland, which must still name the old
            // island here, because SwitchIslandGameStateCommand only changes it in the next step.
            return SceneLoader.UnloadAsync(IslandStateService.State.CurrentIsland.GetSceneRoot())
                .ContinueWith(() => InjectionService.Inject<SwitchIslandGameStateCommand>(new SwitchIslandGameStateCommand(newIsland)).Execute())
                .ContinueWith(hasDiscoveredNewIsland =>
                {
                    // The grid map is set up for newIsland before its items are downloaded and
                    // their views created.
                    InjectionService.Inject<InitGridmapCommand>(new InitGridmapCommand(newIsland)).Execute();
                    // Items are downloaded before views are created, and the island scene loads
                    // additively before the tooltips are re-initialised, hidden and the island is
                    // prepared.
                    return InjectionService.Inject<DownloadIsoItemsCommand>(new DownloadIsoItemsCommand(IsoItemDownloader)).Execute()
                        .ContinueWith(() => IslandIsometryController.CreateIsoItemViews())
                        .ContinueWith(() => SceneLoader.Load<ISceneController>(newIsland.GetSceneRoot(), LoadSceneMode.Additive, false))
                        .ContinueWith(() => IslandTooltipsController.ReInit())
                        .ContinueWith(() => IslandTooltipsController.Hide())
                        .ContinueWith(() => InjectionService.Inject<PrepareIslandCommand>(new PrepareIslandCommand()).Execute())
                        .ContinueWith(() =>
                        {
                            // This is true only when SwitchIslandGameStateCommand found no saved
                            // items for an island other than Island_1, which is when it generated
                            // the initial regions.
                            if (hasDiscoveredNewIsland)
                            {
                                UnlockFirstRegion();
                            }
                        });
                });
        }

        private void UnlockFirstRegion()
        {
            // Takes the first Region-category item of the newly switched items; First throws
            // InvalidOperationException if there is none.
            IsoItemState firstRegion = IsoItemStateService.CurrentIsoItems.FindWithCategory(IsoItemCategory.Region).First();
            InjectionService.Inject<RemoveRegionCommand>(new RemoveRegionCommand(firstRegion, true)).Execute();
        }
    }
}
