/*
 * Picks the ad unit id for each placement each time it is read. In the CI environment an id stored
 * in PlayerPrefs under the matching dev key wins when IsNotNull accepts it; otherwise
 * DeviceUtils.IsTablet chooses the tablet or phone constant. Nothing is cached, so a changed
 * preference applies on the next read.
 */
using Alsanor.Adv5.Core;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Services
{
  /// <summary>
  /// Holds all Ad Unit IDs for platforms
  /// </summary>
  public static class VideoAdsConstants
  {
    const string ChallengesPhoneAdUnitId = "CHALLENGES_PHONE_AD_UNIT_ID";
    const string ChallengeTabletAdUnitId = "CHALLENGES_TABLET_AD_UNIT_ID";

    const string EnergyDiscountPhoneAdUnitId = "ENERGY_DISCOUNT_PHONE_AD_UNIT_ID";
    const string EnergyDiscountTabletAdUnitId = "ENERGY_DISCOUNT_TABLET_AD_UNIT_ID";

    const string LandmarkPhoneAdUnitId = "LANDMARK_PHONE_AD_UNIT_ID";
    const string LandmarkTabletAdUnitId = "LANDMARK_TABLET_AD_UNIT_ID";

    public static string ChallengesAdUnitId
    {
      get
      {
        // Only CI reads PlayerPrefs; every other environment goes straight to the device check.
        if ( AppEnvironment.GetCurrent() == AppEnvironment.CI )
        {
          var ciId = UnityEngine.PlayerPrefs.GetString( PlayerPrefsConstants.AdUnitIdChallengesDev );

          if ( ciId.IsNotNull() )
          {
            return ciId;
          }
        }

        // On a tablet outside CI this returns ChallengeTabletAdUnitId.
        return DeviceUtils.IsTablet() ? ChallengeTabletAdUnitId : ChallengesPhoneAdUnitId;
      }
    }

    public static string EnergyDiscountAdUnitId
    {
      get
      {
        if ( AppEnvironment.GetCurrent() == AppEnvironment.CI )
        {
          var ciId = UnityEngine.PlayerPrefs.GetString( PlayerPrefsConstants.AdUnitIdEnergyDiscountDev );

          if ( ciId.IsNotNull() )
          {
            return ciId;
          }
        }

        return DeviceUtils.IsTablet() ? EnergyDiscountTabletAdUnitId : EnergyDiscountPhoneAdUnitId;
      }
    }

    public static string LandmarkAdUnitId
    {
      get
      {
        if ( AppEnvironment.GetCurrent() == AppEnvironment.CI )
        {
          var ciId = UnityEngine.PlayerPrefs.GetString( PlayerPrefsConstants.AdUnitIdLandmarkDev );

          if ( ciId.IsNotNull() )
          {
            return ciId;
          }
        }

        return DeviceUtils.IsTablet() ? LandmarkTabletAdUnitId : LandmarkPhoneAdUnitId;
      }
    }
  }
}
