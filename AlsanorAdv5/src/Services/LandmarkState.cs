/*
 * States a landmark can be in, with None as default.
 */
namespace Alsanor.Adv5.Services {
    public enum LandmarkState {
        None,
        RenovationAvailable,
        VideoAdsAvailable,
        ExtraShift,
        CoolingDown,
    }
}
