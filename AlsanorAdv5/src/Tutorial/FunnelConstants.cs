/*
 * Holds the tutorial funnel's fixed values: step keys, scene and chapter identifiers, localized
 * dialogue and caption asset paths, garden-chair placement and camera settings, timing values,
 * tracking steps and a spotlight size. They are static readonly fields, so values built from other
 * fields or from AssetBundleConstants are computed once when the class initializes.
 */
namespace Alsanor.Adv5.Tutorial
{
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Services;
    using UnityEngine;

    public static class FunnelConstants
    {
        public static readonly string IntroAssetName = "cliffhangers/cliffhanger-intro-stream.mp4";
        public static readonly string StartStep = "ftue";
        
        public static readonly string PlaceChairsOnIslandStep = "place_chairs_on_island";
        public static readonly string FinishChairsOnIslandStep = "finish_chairs_on_island";
        
        public static readonly string UnlockSeasonStep = "unlock_tutorial_season";
        
        public static readonly string FirstSceneId = "001-01";
        
        public static readonly string SecondSceneId = "001-02";
        public static readonly int ClueTutorialChapterNumber = 1;
        
        public static readonly string DialoguesAssetBundleName = "locale/jj-funnel-locale";
        public static readonly string DialoguesSet = "jj-funnel";
        
        /// <summary>
        /// The {0} slot sits in the locales directory segment, so a locale name is formatted in
        /// before loading.
        /// </summary>
        public static readonly string CaptionsAssetNameFormat = AssetBundleConstants.BundleRoot + "/locales/{0}/jj-funnel/jj-funnel-captions.json";

        /// <summary>
        /// Static initializers run in text order, so DialoguesSet must stay declared above this
        /// line; this yields "jj-funnel-001.json", but moved below it would give "-001.json".
        /// </summary>
        public static readonly string DialogueAsset = $"{DialoguesSet}-001.json";
        public static readonly string DialogueAssetNameFormat = AssetBundleConstants.BundleRoot + "/locales/{0}/jj-funnel/jj-funnel-001.json";

        public static readonly string GardenChairsId = "457";
        public static readonly IntVector GardenChairsPosition = new IntVector(46, 51);
        public static readonly float GardenChairsCameraZoom = 0.25f;
        public static readonly float GardenChairsCameraOffsetY = 50;

        public static readonly float WaitUntilDialogueAppears = 1f;
        
        /// <summary>
        /// The start timer is an int and the end timer a double, so callers handle the two
        /// differently.
        /// </summary>
        public static readonly int GardenChairsStartTimer = 30;
        public static readonly double GardenChairsEndTimer = 3;

        public static readonly double UnlockScenePopupDuration = 3;

        public static readonly float SpeechBubbleDelay = 0.5f;

        public static readonly string FunnelTrackingType = "main";
        /// <summary>
        /// Tracking steps tied to specific dialogues, kept apart from caption steps, which are
        /// derived by index from JuneIntroDialog_1.
        /// </summary>
        public static readonly FunnelTrackingStep DialogueBeforeHoFunnelStep = FunnelTrackingStep.JuneMansionDialog_1;
        public static readonly FunnelTrackingStep DialogueAfterHoFunnelStep = FunnelTrackingStep.JuneTalbotDialog_1;
        public static readonly FunnelTrackingStep DialogueWithChairsFunnelStep = FunnelTrackingStep.SecondJuneTalbotDialog_1;

        public static readonly string EstateId = "1";

        public static readonly Vector2 ButtonSpotlightSize = new Vector2(450, 450);
    }
}
