/*
 * Removes extra copies of building items from the saved item list and keeps one per id. States
 * count as buildings when their id matches a building-category config. They are grouped by id, and
 * groups with more than one state are sorted by level, highest first. All but the first state of
 * each group are removed, and the number of affected ids is sent as a dev_log tracking event.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
  /// Duplicated buildings can happen when moving a building to the wardrobe, purchasing 
  /// another building of the same type and never clicking on the wardrobe button.
  /// In that case, those buildings are never placed and will duplicate over time. 
  /// This migration removes those duplicates, keeping the highest level building of the same type.
  public class MigrateDuplicatedBuildings : IMigration
  {
    [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
    [Inject] public ITrackingService TrackingService { private get; set; }
    
    public void Migrate(GameState gameState)
    {
      var buildings = FilterAllBuildings(gameState);
      var occurrences = CountOccurrences(buildings);
      var duplicates = FilterDuplicates(occurrences);
      if (duplicates.Count > 0)
      {
        SortByLevelDescending(duplicates);
        RemoveLowLevelDuplicates(gameState, duplicates);
        // This counts ids that had duplicates, not states removed: two ids with three copies each
        // report 2.
        Track(duplicates.Count);
      }
    }

    /// <summary>
    /// Each state is compared against every building config, so the cost grows with the item count
    /// times the config count, and list order is kept.
    /// </summary>
    private List<IsoItemState> FilterAllBuildings(GameState gameState)
    {
      var configs = IsoItemConfigService.GetConfigsByCategory(IsoItemCategory.Building);
      var buildings = new List<IsoItemState>();
      foreach (var state in gameState.UserState.IsoItemState)
      {
        foreach (var config in configs)
        {
          if (state.Id == config.Id)
          {
            buildings.Add(state);
          }
        }
      }
      return buildings;
    }
    
    /// <summary>
    /// Groups building states into one list per id. The lists hold the states taken from the game
    /// state's list, and the later Remove calls look them up there.
    /// </summary>
    private Dictionary<string, List<IsoItemState>>CountOccurrences(List<IsoItemState> buildings)
    {
      var occurrences = new Dictionary<string, List<IsoItemState>>();
      foreach (var state in buildings)
      {
        if (!occurrences.ContainsKey(state.Id)) 
        {
          occurrences.Add(state.Id, new List<IsoItemState>());
        }
        occurrences[state.Id].Add(state);
      }
      return occurrences;
    }
    
    /// <summary>
    /// Only ids with two or more states are kept, and each group list is passed on as is, without
    /// being copied.
    /// </summary>
    private Dictionary<string, List<IsoItemState>> FilterDuplicates(Dictionary<string, List<IsoItemState>> occurrences)
    {
      var duplicates = new Dictionary<string, List<IsoItemState>>();
      foreach (var occurrence in occurrences)
      {
        var copies = occurrence.Value;
        if (copies.Count > 1)
        {
          duplicates.Add(occurrence.Key, occurrence.Value);
        }
      }
      return duplicates;
    }

    private void SortByLevelDescending(Dictionary<string, List<IsoItemState>> duplicates)
    {
      foreach (var kvp in duplicates)
      {
        // The comparer b minus a puts higher levels first, so levels 1, 3, 2 become 3, 2, 1.
        // List.Sort is not stable, so among copies of equal level it is not fixed which one
        // survives.
        kvp.Value.Sort((a, b) => { return b.Level - a.Level; });
      }
    }
    
    private void RemoveLowLevelDuplicates(GameState gameState, Dictionary<string, List<IsoItemState>> duplicates)
    {
      foreach (var kvp in duplicates)
      {
        var occurrences = kvp.Value;
        // For example, a group with levels 3, 2, 1 loses its level 2 and level 1 states.
        for (var i = 1; i < occurrences.Count; i++)   // keep the first/highest level one
        {
          var state = occurrences[i];
          gameState.UserState.IsoItemState.Remove(state);
        }
      }
    }

    private void Track(int count)
    {
      var parameters = new Dictionary<string, object>
      {
        {"msg", $"Migration: [duplicated buildings] - removed duplicates for {count} buildings"}
      };
      TrackingService.Track("dev_log", parameters);
    }
  }
}
