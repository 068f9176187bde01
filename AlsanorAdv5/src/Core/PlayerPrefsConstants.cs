/*
 * Defines the key strings for volume, asset cache, session and localisation settings, with
 * developer-only switches grouped under the "dev." prefix.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class PlayerPrefsConstants
    {
        /// <summary>
        /// Each key must stay distinct; two constants with the same string would read and write the
        /// same stored entry, and renaming a key leaves values saved under the old one unread.
        /// </summary>
        public static readonly string CleanAssetCache = "clean.asset.cache";
        public static readonly string MusicVolume = "volume.music";
        public static readonly string SfxVolume = "volume.sfx";
        public static readonly string SessionMarker = "session.marker";
        public static readonly string LastUnhandledCrash = "session.lastcrash";

        public static readonly string LocalisationDev = "dev.localisation";
        public static readonly string AdUnitIdEnergyDiscountDev = "dev.adunitid.energy";
        public static readonly string AdUnitIdLandmarkDev = "dev.adunitid.landmark";
        public static readonly string AdUnitIdChallengesDev = "dev.adunitid.challenges";
        public static readonly string RequestCallbackDisabledDev = "dev.videoads.requestcallback";
        public static readonly string ShowCallbackDisabledDev = "dev.videoads.showcallback";
        public static readonly string DummyCampaignMessageDev = "dev.mailbox.campaignmessage";
        public static readonly string RewardedVideoFakeInitDev = "dev.rv.fakeinit";
        public static readonly string SpotTheDifferenceModeDev = "dev.mode.std"; // spot the difference mode
        public static readonly string TimeAttackModeDev = "dev.mode.time_attack"; // time attack mode
        /// <summary>
        /// This key follows a reverse-domain naming scheme instead of the short dotted names above.
        /// </summary>
        public static readonly string LocalisationIsoCode = "com.alsanor.junesjourney.localisation.isocode";
    }
}
