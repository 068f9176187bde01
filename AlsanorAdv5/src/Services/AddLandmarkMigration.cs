/*
 * Adds one landmark item to the saved isometric item list unless an item with its id is already
 * there, so running it again changes nothing. The new state is level 1 and sits at the position
 * the subclass returns.
 */
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public abstract class AddLandmarkMigration : IMigration
  {

    protected abstract string GetLandmarkId();

    protected abstract IntVector GetLandmarkPosition();
    
    public void Migrate(GameState gameState)
    {
      if (ContainsLandmark(gameState))
        return;
      
      var landmarkState = CreateLandmarkState();
      gameState.UserState.IsoItemState.Add(landmarkState);
      DoAdditionalMigration(landmarkState, gameState);
    }

    protected IsoItemState CreateLandmarkState()
    {
      var landmark = new IsoItemState();
      landmark.Id = GetLandmarkId();
      landmark.Level = 1;
      landmark.Origin = GetLandmarkPosition();
      return landmark;
    }

    private bool ContainsLandmark(GameState gameState)
    {
      var items = gameState.UserState.IsoItemState;
      return items.Any(item => item.Id == GetLandmarkId());
    }
    
    /// <summary>
    /// This hook runs only right after the landmark was appended, and it receives the new state. By
    /// default it does nothing.
    /// </summary>
    protected virtual void DoAdditionalMigration(IsoItemState createdLandmarkState, GameState gameState)
    {

    }
  }
}
