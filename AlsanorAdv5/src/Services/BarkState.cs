/*
 * Possible bark states; None is the zero default.
 */
namespace Alsanor.Adv5.Services
{
    public enum BarkState
    {
        None,
        RenovationAvailable,
        VideoAdsAvailable,
        ExtraShift,
        CoolingDown
    }
}
