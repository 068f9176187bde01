/*
 * Clears the player's active holiday sale when the config service finds nothing for its sale id
 * and product id. When no sale is active, nothing changes.
 */
namespace Alsanor.Adv5.Services
{
  public class MigrateDisabledHolidaySales : IMigration
  {
    [Inject] public HolidaySalesConfigService HolidaySalesConfigService { private get; set; }
    
    public void Migrate(GameState gameState)
    {
      var holidaySalesState = gameState.UserState.HolidaySalesState;
      var activeSale = holidaySalesState.ActiveSale;
      if (activeSale != null)
      {
        var sale = HolidaySalesConfigService.GetSale(activeSale.Id, activeSale.ProductId);
        if (sale.HasNothing)
        {
          holidaySalesState.ActiveSale = null;
        }
      }
    }
  }
}
