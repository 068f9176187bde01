/*
 * Keeps the aviary's persisted AviaryState behind one service: the hatched bird counts per type,
 * the single bird in progress with its phase, bar count and seed, the cooldown and video ad state,
 * and a bounded list of recent bird names. Init must be given the state before any other call,
 * since every accessor reads State. The bars a phase needs come from the bird's phase config
 * through AviaryConfigService, and GetBarkState weighs them against an item's upgrade state and
 * the cooldown. The camera follow target lives only in this service, not in State.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;
using System.Linq;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class AviaryStateService
    {
        [Inject] public AviaryConfigService AviaryConfigService { private get; set; }

        public AviaryState State { get; protected set; }
        
        Transform cameraFollowTarget;

        public void Init(AviaryState state) { State = state; }

        public bool HasAnyBirds() { return State.BirdsCount.Count > 0; }

        /// <summary>
        /// Bird types are stored by their int value; a type never added reads as 0.
        /// </summary>
        public int GetBirdsCount(BirdType birdType) { return State.BirdsCount.MapValueOrDefault((int) birdType, value => value, 0); }

        public System.Collections.Generic.Dictionary<BirdType, int> GetBirdsAmount()
        {
            return State.BirdsCount.ToDistinctDictionary(i => (BirdType) i.Key, i => i.Value);
        }

        public int GetTotalBirdsCount() { return State.BirdsCount.Values.Sum(); }

        public void AddBird(BirdType birdType)
        {
            // Adds one to the stored count, or starts a missing type at 1.
            State.BirdsCount[(int) birdType] =
                State.BirdsCount.MapValueOrDefault((int) birdType, value => value + 1, 1);
        }

        public bool HasBirdInProgress() { return GetBird() != 0; }

        public int GetBird() { return State.Bird; }
        public int GetBarProgress() { return State.Bar; }
        /// <summary>
        /// Halves the bar count with integer division, so bars 0 and 1 are dot 0 and bar 5 is dot
        /// 2.
        /// </summary>
        public int GetDotProgress() { return State.Bar / 2; }

        public void IncreaseBarProgress() { State.Bar += 1; }

        public BirdPhase GetBirdPhase() { return State.Phase; }

        /// <summary>
        /// Starting a bird always begins at incubation with an empty bar; the seed is left as it
        /// was.
        /// </summary>
        public void SetBirdInProgress(int birdId)
        {
            State.Bird = birdId;
            State.Phase = BirdPhase.Incubation;
            State.Bar = 0;
        }

        public void SetHatchingPhaseInProgress()
        {
            State.Phase = BirdPhase.Hatching;
            State.Bar = 0;
            State.Seed = GetNewRandomSeed();
        }

        public void ResetBirdInProgress()
        {
            State.Bird = 0;
            State.Phase = BirdPhase.Incubation;
            State.Bar = 0;
            State.Seed = GetNewRandomSeed();
        }

        private int GetNewRandomSeed() { return Alsanor.Adv5.Core.Random.Next(1, 100); }

        /// <summary>
        /// Returns the time left until the cooldown ends; it turns negative once now is past that
        /// point.
        /// </summary>
        public TimeSpan GetCurrentCooldownProgressAsTimeSpan(DateTime now)
        {
            return State.LastCooldownFinished - now;
        }

        public BarkState GetBarkState(IsoItemState isoItemState, DateTime now)
        {
            // Checks run in order: no bark while upgrading, below max level or with a finished
            // phase; outside a cooldown renovation is offered; during a cooldown the video ad
            // state picks an ad offer (not watched), an extra shift (watched) or plain waiting.
            if(isoItemState.IsUpgradeInProgress) return BarkState.None;
            if(!isoItemState.HasReachedMaxLevel()) return BarkState.None;
            if(CurrentPhaseIsFinished()) return BarkState.None;
            if (!IsCoolingDown(now)) return BarkState.RenovationAvailable;
            switch (State.VideoAdState)
            {
                case LandmarkVideoAdState.None:
                    return BarkState.VideoAdsAvailable;
                case LandmarkVideoAdState.Watched:
                    return BarkState.ExtraShift;
                default:
                    return BarkState.CoolingDown;
            }
        }

        public LandmarkVideoAdState GetVideoAdState() { return State.VideoAdState; }

        public void SetVideoAdState(LandmarkVideoAdState videoAdState) { State.VideoAdState = videoAdState; }

        public bool IsCoolingDown(DateTime now) { return State.LastCooldownFinished > now; }

        public void StartCooldownTimer(DateTime cooldownFinishedTime) { State.LastCooldownFinished = cooldownFinishedTime; }

        public int Seed() { return State.Seed; }

        public int GetDotsPerLevel()
        {
            var birdConfig = AviaryConfigService.GetBirdConfigById(GetBird());
            var birdPhase = GetBirdPhase();
            var birdPhaseConfig = birdConfig.Phases[birdPhase];
            return birdPhaseConfig.Dots;
        }

        /// <summary>
        /// Equals (dots + 1) * BarsPerDot; with 3 dots and a BarsPerDot of 2 a phase needs 8 bars.
        /// </summary>
        public int GetBarsPerLevel() { return GetDotsPerLevel() * LandmarkConstants.BarsPerDot + LandmarkConstants.BarsPerDot; }

        public OptionalResult<BirdPhaseConfig> GetCurrentBirdPhaseConfig()
        {
            var result = OptionalResult<BirdPhaseConfig>.None;
            if (HasBirdInProgress())
            {
                var birdConfig = AviaryConfigService.GetBirdConfigById(GetBird());
                var phaseConfig = birdConfig.Phases[GetBirdPhase()];
                result = OptionalResult.Some(phaseConfig);
            }

            return result;
        }

        /// <summary>
        /// Exact equality, so this holds only while the bar count matches the phase total; with no
        /// bird in progress the &amp;&amp; stops before GetDotsPerLevel looks up bird id 0.
        /// </summary>
        public bool CurrentPhaseIsFinished() { return HasBirdInProgress() && GetBarsPerLevel() == GetBarProgress(); }

        public OptionalResult<string> GetCurrentBirdName()
        {
            var result = OptionalResult<string>.None;
            if (State.BirdsNameList.Any())
            {
                // The list is non-empty here, so this is the last, newest name.
                var index = Mathf.Max(State.BirdsNameList.Count - 1, 0);
                result = OptionalResult<string>.Some(State.BirdsNameList[index]);
            }

            return result;
        }

        public OptionalResult<string> GetRandomPreviousBirdName()
        {
            var result = OptionalResult<string>.None;
            if (State.BirdsNameList.Count > 1)
            {
                // Passes Count - 1 as the bound, the index of the latest name GetCurrentBirdName
                // returns; needs at least two names.
                var randomIndex = Alsanor.Adv5.Core.Random.Next(State.BirdsNameList.Count - 1);
                result = OptionalResult<string>.Some(State.BirdsNameList[randomIndex]);
            }

            return result;
        }

        public void AddBirdName(string birdName)
        {
            // Names stay unique; a duplicate is ignored and keeps its place. At the cap the oldest
            // name, at index 0, is dropped before the new one is appended.
            if (State.BirdsNameList.Contains(birdName)) return;
            if (State.BirdsNameList.Count >= AviaryConstants.MaxPersistedBirdNames)
                State.BirdsNameList.RemoveAt(0);
            State.BirdsNameList.Add(birdName);
        }

        public bool BirdNameWasUsedBefore(string birdName) { return State.BirdsNameList.Contains(birdName); }

        public void SetCameraFollowTarget(Transform transform) { cameraFollowTarget = transform; }
        public Transform GetCameraFollowTarget() { return cameraFollowTarget; }
        public void ResetCameraFollowTarget() { cameraFollowTarget = null; }
    }
}
