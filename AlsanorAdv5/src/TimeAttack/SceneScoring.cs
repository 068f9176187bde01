/*
 * Accumulates the score for one round. Init sets the bonus config, round length and scene index.
 * Start resets the counters and starts the round timer. ApplyScore adds each found item's score
 * multiplied by the bonus bar's current level. GetTotalScore adds the base score to the scene,
 * time, hint and accuracy bonuses. Each part returns 0 unless the session has found at least one
 * item.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeAttack
{
    public class SceneScoring
    {
        private TimeAttackBonusConfig bonusConfig;
        private TimeSpan roundDuration;
        private int sceneIndex;
        private int totalTouchesMissed;
        private int baseScore;
        
        [Inject]
        public TimeAttackRoundTimerController RoundTimerController { get; private set; }
        
        [Inject]
        public TimeAttackSession Session { get; private set; }

        public int TotalHintsUsed { get; private set; }

        [Inject]
        public BonusBarViewController BonusBarViewController { private get; set; }

        public void Init(TimeAttackBonusConfig bonusConfig, TimeSpan roundDuration, int sceneIndex = 0)
        {
            this.bonusConfig = bonusConfig;
            this.sceneIndex = sceneIndex;
            this.roundDuration = roundDuration;
        }

        public void Start()
        {
            baseScore = 0;
            totalTouchesMissed = 0;
            TotalHintsUsed = 0;
            RoundTimerController.Start();
        }

        public void Finish()
        {
            RoundTimerController.Pause();
        }

        public int ApplyScore(SceneItem item)
        {
            // Any item that is not a HiddenObjectSceneItem throws InvalidCastException here. For
            // example, an item score of 100 at bonus level 3 adds 300.
            var difficulty = ((HiddenObjectSceneItem)item).Difficulty;
            int score = bonusConfig.ItemScores[difficulty];
            score *= BonusBarViewController.CurrentBonus;
            baseScore += score;
            return score;
        }

        public void MissedTouch()
        {
            totalTouchesMissed++;
        }

        public void IncreaseHintsUsed()
        {
            TotalHintsUsed++;
        }

        public int GetTotalScore()
        {
            if (!Session.FoundAtLeastOneItem)
            {
                return 0;
            }

            return GetBaseScore() + GetSceneBonus() + GetTimeBonus() + GetHintBonus() + GetAccuracyBonus();
        }

        public int GetBaseScore()
        {
            if (!Session.FoundAtLeastOneItem)
            {
                return 0;
            }
            
            return baseScore;
        }

        public int GetSceneBonus()
        {
            if (!Session.FoundAtLeastOneItem)
            {
                return 0;
            }

            // The first scene, at index 0, earns no scene bonus.
            return sceneIndex * bonusConfig.SceneBonus.Bonus;
        }

        public int GetTimeBonus()
        {
            if (!Session.FoundAtLeastOneItem)
            {
                return 0;
            }
            
            // This value is the time remaining, truncated toward zero. For example, a 120 s round
            // with 75.6 s elapsed gives 44, which is then multiplied by TimeBonus.
            var elapsedSeconds = (int)(roundDuration - RoundTimerController.TimeElapsed).TotalSeconds;
            return bonusConfig.CompletionBonus.TimeBonus * elapsedSeconds;
        }

        public int GetHintBonus()
        {
            if (!Session.FoundAtLeastOneItem)
            {
                return 0;
            }
            
            // For example, a start of 500 with a penalty of 50 and 3 hints gives 350. The result
            // never drops below MinimumScore.
            int value = bonusConfig.HintBonus.StartScore - bonusConfig.HintBonus.Penalty * TotalHintsUsed;
            return Math.Max(value, bonusConfig.HintBonus.MinimumScore);
        }

        public int GetAccuracyBonus()
        {
            if (!Session.FoundAtLeastOneItem)
            {
                return 0;
            }
            
            // This works like the hint bonus, except that each missed touch costs Penalty.
            int value = bonusConfig.AccuracyBonus.StartScore - bonusConfig.AccuracyBonus.Penalty * totalTouchesMissed; 
            return Math.Max(value, bonusConfig.AccuracyBonus.MinimumScore);
        }
    }
}
