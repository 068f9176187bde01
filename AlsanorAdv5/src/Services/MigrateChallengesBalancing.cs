/*
 * Gives the wedding chapel landmark base flowers when it has none, and raises the player's flower
 * maximum by the same amount. When that amount is positive, later runs skip the landmark because
 * BaseFlowers is no longer zero.
 */
namespace Alsanor.Adv5.Services
{
  public class MigrateChallengesBalancing : IMigration
  {
    [Inject]
    public ChallengesMigrationConfigService ChallengesMigrationConfigService { private get; set; }
    
    public const string WeddingChapelLandmarkId = "51";
    
    public void Migrate(GameState gameState)
    {
      var weddingLandmark = FindLandmark(gameState, WeddingChapelLandmarkId);
      if (weddingLandmark != null  && weddingLandmark.BaseFlowers == 0)
      {
        AddFlowerDeficit(gameState, weddingLandmark);
      }
    }

    private void AddFlowerDeficit(GameState gameState, IsoItemState landmark)
    {
      // The amount comes from the flower maximum before this increase, and the same value is added
      // to both fields.
      var toAdd = ChallengesMigrationConfigService.FlowersToAdd(gameState.UserState.FlowerState.MaxFlowers);
      landmark.BaseFlowers += toAdd;
      gameState.UserState.FlowerState.MaxFlowers += toAdd;
    }

    private static IsoItemState FindLandmark(GameState gameState, string id)
    {
      foreach (var landmark in gameState.UserState.IsoItemState)
      {
        if (landmark.Id == id)
        {
          return landmark;
        }
      }
      return null;
    }
  }
}
