/*
 * Trims two sale item ids to at most two copies each in the saved item list. Matching states are
 * gathered in list order, and every one past the second is removed. Each removal lowers the flower
 * maximum by the item's level-1 flower value, and the number removed is sent as a dev_log event.
 */
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
  public class MigrateDuplicatedSaleItems : IMigration
  {
    [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
    [Inject] public ITrackingService TrackingService { private get; set; }
    
    public const string HorseFeederSaleId = "477"; 
    public const string ValentinesSaleId = "483";
    private const int MaxItems = 2;
    
    public void Migrate(GameState gameState)
    {
      FindAndRemoveDuplicate(gameState, HorseFeederSaleId);
      FindAndRemoveDuplicate(gameState, ValentinesSaleId);
    }
    
    private void FindAndRemoveDuplicate(GameState gameState, string id)
    {
      var states = new List<IsoItemState>();
      foreach (var entity in gameState.UserState.IsoItemState)
      {
        if (entity.Id == id)
        {
          states.Add(entity);
        }
      }

      // Example: five states of id 477 remove the third to fifth, lower MaxFlowers by three times
      // the per-item value, and track 3.
      if (states.Count > MaxItems)
      {
        var flowersPerItem = GetFlowers(id);
        
        for (var i = MaxItems; i < states.Count; i++)   // removes all from the 3rd onwards
        {
          var state = states[i];
          gameState.UserState.IsoItemState.Remove(state);
          gameState.UserState.FlowerState.MaxFlowers -= flowersPerItem;
        }
        Track(states.Count - MaxItems);
      }
    }

    private int GetFlowers(string id)
    {
      var flowersPerItem = 0;
      // Any exception from the lookup or from reading level entry 1 leaves the value at 0, as does
      // a missing config. Items are still removed, but MaxFlowers stays unchanged.
      try
      {
        OptionalResult<IsoItemConfig> optional = IsoItemConfigService.GetConfig(id);
        if (optional.HasValue)
        {
          IsoItemConfig config = optional.Value;
          // Not fetching from states as they may have been upgraded.
          flowersPerItem = config.LevelConfigs[1].Flowers;
        }
      }
      catch (System.Exception)
      {
        // ignored
      }
      return flowersPerItem;
    }
    
    private void Track(int affectedCount)
    {
      var parameters = new Dictionary<string, object>
      {
        {"msg", $"Migration: [duplicated sale items] - removed {affectedCount} items"}
      };
      TrackingService.Track("dev_log", parameters);
    }    
  }
}
