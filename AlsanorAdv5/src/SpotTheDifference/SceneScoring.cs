/*
 * Accumulates a round's score: each scored item adds per-item points, missed taps and hints are
 * counted, and the bonuses are derived on demand from the tier config, the round timer and the
 * session. Init must run before Start, because Start resets the counters and starts the timer, and
 * the bonuses read the stored tier config. Finish pauses the timer, so the time bonus stops
 * shrinking. GetTotalScore adds the base score to all five bonuses.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SceneScoring
    {
        private int sceneIndex;
        private SpotTheDifferenceTierConfig tierConfig;
        /// <summary>
        /// Counts wrong taps since Start; only the accuracy bonus reads it.
        /// </summary>
        private int totalTouchesMissed = 0;

        [Inject]
        public SpotTheDifferenceRoundTimerController RoundTimerController { get; set; }

        [Inject]
        public SpotTheDifferenceSession Session { get; set; }

        public int BaseScore { get; private set; }

        public int TotalHintsUsed { get; private set; }
        
        public void Init(SpotTheDifferenceTierConfig tierConfig,  int sceneIndex)
        {
            this.sceneIndex = sceneIndex;
            this.tierConfig = tierConfig;
        }
        
        public void Start()
        {
            BaseScore = 0;
            TotalHintsUsed = 0;
            totalTouchesMissed = 0;
            RoundTimerController.Start();
        }

        public void Finish()
        {
            RoundTimerController.Pause();
        }

        public int ApplyScore()
        {
            // Each call adds the tier's fixed per-item value and returns that value, so the caller
            // can show the increment.
            var addedScore = tierConfig.BaseScorePerItem;
            BaseScore += addedScore;
            return addedScore;
        }

        public void MissedTouch()
        {
            totalTouchesMissed++;
        }

        public void IncreaseHintsUsed()
        {
            TotalHintsUsed += 1;
        }

        // bonus for time
        public int GetTimeBonus()
        {
            // Remaining time is cut to whole seconds. For example, with a 120 s round and 100.7 s
            // elapsed, 19 seconds remain. After the round runs out the difference is negative, and
            // Max clamps the bonus to zero.
            var remainingseconds = (int)(SpotTheDifferenceConstants.RoundDuration - RoundTimerController.TimeElapsed).TotalSeconds;
            return Mathf.Max(0, tierConfig.BonusScorePerSecond * remainingseconds);
        }

        // bonus if no wrong touches were made
        public int GetAccuracyBonus()
        {
            // For example, with a perfect-win bonus of 500, a penalty of 100 per miss and 3
            // misses, the bonus is 200; 6 misses give 0 rather than a negative value.
            return Mathf.Max(tierConfig.BonusScorePerPerfectWin - (tierConfig.PenaltyPerMistap * totalTouchesMissed), 0);
        }

        // bonus if no hint was used
        public int GetHintBonus()
        {
            return Mathf.Max(tierConfig.BonusScorePerUnhintedWin - (tierConfig.PenaltyPerHint * TotalHintsUsed), 0);
        }

        // bonus if all hidden items were found
        public int GetCompletionBonus()
        {                 
            return  Session.FoundAllItems() ? tierConfig.BonusScorePerWin : 0;
        }

        // bonus for scene selected
        public int GetSceneBonus()
        {
            // Grows linearly with the scene index, so index 0 earns no scene bonus.
            return Mathf.Max(tierConfig.SceneCompletionBonus * sceneIndex, 0);
        }

        public int GetTotalScore()
        {
            return BaseScore  + GetTimeBonus() + GetAccuracyBonus() + GetHintBonus()  + GetSceneBonus() + GetCompletionBonus();
        }
    }
}
