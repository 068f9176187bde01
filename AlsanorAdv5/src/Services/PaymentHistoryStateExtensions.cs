/*
 * Classifies a payment record by which ids are set, where null and empty both count as unset. An
 * offer and a package without a sale is a life-cycle offer, and a sale with neither is a holiday
 * sale. Any other mix is neither.
 */
namespace Alsanor.Adv5.Services
{
  public static class PaymentHistoryStateExtensions
  {
    public static bool IsLifeCycleOffer(this PaymentHistoryState state)
    {
      return !string.IsNullOrEmpty(state.OfferId) &&
             !string.IsNullOrEmpty(state.PackageId) &&
             string.IsNullOrEmpty(state.SaleId);
    }
    
    public static bool IsHolidaySale(this PaymentHistoryState state)
    {
      return string.IsNullOrEmpty(state.OfferId) &&
             string.IsNullOrEmpty(state.PackageId) &&
             !string.IsNullOrEmpty(state.SaleId);
    }
  }
}
