/*
 * Loads the challenge settings and turns their arrays into dictionaries keyed by id or difficulty.
 * Init stores the config and builds the challenge, task and difficulty lookups. It builds the
 * reward lookup last, because that step walks the difficulty keys. A duplicate id or difficulty
 * throws during Init. Task rewards are weighted: GetRewardTotalFrequency gives the sum of weights
 * for a difficulty, and GetRewardConfig maps a value in [0, total) onto one reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Every array defaults to empty, so a missing JSON key gives empty lookups instead of null.
    /// </summary>
    public class ChallengesConfig
    {
        [JsonProperty("challenges")] 
        public ChallengeConfig[] Challenges = new ChallengeConfig[0];

        [JsonProperty("tasks")]
        public ChallengeTaskConfig[] Tasks = new ChallengeTaskConfig[0];

        [JsonProperty("difficulties")]
        public ChallengeTaskDifficultyConfig[] Difficulties = new ChallengeTaskDifficultyConfig[0];

        [JsonProperty("task_rewards")]
        public ChallengesTaskRewardConfig[] TaskRewards = new ChallengesTaskRewardConfig[0];

        [JsonProperty("tutorial")]
        public ChallengesTutorialConfig TutorialConfig = new ChallengesTutorialConfig();
    }

    public class ChallengesConfigService
    {
        /// <summary>
        /// All five lookups are built in Init, and every public lookup reads them, so a call before
        /// Init throws NullReferenceException.
        /// </summary>
        private Dictionary<int, ChallengeConfig>                                       challengeConfigLookup;
        private Dictionary<ChallengeTaskDifficulty, ChallengeTaskDifficultyConfig>     difficultyConfigLookup;
        private Dictionary<int, ChallengeTaskConfig>                                   taskConfigLookup;
        /// <summary>
        /// Keeps each difficulty's rewards in their TaskRewards order. That order decides which
        /// reward each random value lands on.
        /// </summary>
        private Dictionary<ChallengeTaskDifficulty, List<ChallengesTaskRewardDropChance>> taskRewardLookup;
        private Dictionary<ChallengeTaskDifficulty, int>                               totalRewardFrequencyLookup;

        private ChallengesConfig config;
        
        public void Init(ChallengesConfig challengesConfig)
        {
            config = challengesConfig;
            CreateChallengeLookup(challengesConfig.Challenges);
            CreateTasksLookup(challengesConfig.Tasks);
            CreateDifficultiesLookup(challengesConfig.Difficulties);
            // This has to follow CreateDifficultiesLookup. It only creates reward lists for
            // difficulties already in difficultyConfigLookup, so rewards tagged with any other
            // difficulty are dropped.
            CreateTaskRewardLookup(challengesConfig);
        }

        /// <summary>
        /// Returns the first challenge in JSON order, not the one with the lowest id. It throws
        /// InvalidOperationException when the challenges array is empty.
        /// </summary>
        public ChallengeConfig GetFirstChallenge() => config.Challenges.First();

        public ChallengesTutorialConfig TutorialConfig() => config.TutorialConfig;

        public OptionalResult<ChallengeConfig> GetChallengeConfigById(int id)
        {
            // On a missing id, TryGetValue leaves config null, and that null is what is passed to
            // OptionalResult.Create.
            challengeConfigLookup.TryGetValue(id, out var config);
            return OptionalResult.Create(config);
        }

        public virtual int GetTaskCount() => taskConfigLookup.Count;

        public virtual IEnumerable<ChallengeTaskDifficulty> GetDifficultyIds() => difficultyConfigLookup.Keys;

        public virtual OptionalResult<ChallengeTaskConfig> GetTaskConfig(int taskId) => OptionalResult.Create(taskConfigLookup.GetValueOrDefault(taskId));

        /// <summary>
        /// Returns 0 for an unknown task id. For a known task, the difficulty's integer value
        /// indexes Requirements, so difficulty 2 reads Requirements[2]. A shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public virtual int GetTaskRequirement(int taskId, ChallengeTaskDifficulty difficulty)
        {
            bool taskFound = taskConfigLookup.TryGetValue(taskId, out var taskConfig);
            if (!taskFound)
            {
                return 0;
            }
            return taskConfig.Requirements[(int) difficulty];
        }

        public virtual float GetCooldown(ChallengeTaskDifficulty difficulty)
        {
            // For a difficulty missing from the config, GetValueOrDefault yields null and reading
            // Cooldown throws NullReferenceException. The int value is widened to float.
            return difficultyConfigLookup.GetValueOrDefault(difficulty).Cooldown;
        }

        public virtual int GetPipsReward(ChallengeTaskDifficulty difficulty)
        {
            // As in GetCooldown, an unconfigured difficulty gives null here and the property read
            // throws.
            return difficultyConfigLookup.GetValueOrDefault(difficulty).PipsAmount;
        }

        /// <summary>
        /// Adds each reward's Frequency to a running total and returns the first reward whose total
        /// exceeds randomValue. With frequencies 5, 3, 2: values 0–4 pick the first, 5–7 the second
        /// and 8–9 the third. Values of 10 or more return null, as does an unknown difficulty. A
        /// negative value picks the first reward.
        /// </summary>
        public virtual RewardConfig GetRewardConfig(ChallengeTaskDifficulty difficulty, int randomValue)
        {
            List<ChallengesTaskRewardDropChance> rewardsForDifficultyType = taskRewardLookup.GetValueOrDefault(difficulty);
            if (rewardsForDifficultyType == null)
            {
                return null;
            }
            int rewardFrequency = 0;
            foreach (var reward in rewardsForDifficultyType)
            {
                rewardFrequency += reward.Frequency;
                if (randomValue < rewardFrequency)
                {
                    return reward.RewardConfig;
                }
            }
            return null;
        }
        
        public virtual OptionalResult<int> GetRewardTotalFrequency(ChallengeTaskDifficulty difficulty)
        {
            // An unknown difficulty gives 0, the same value as a difficulty that has no rewards.
            return OptionalResult.Create(totalRewardFrequencyLookup.GetValueOrDefault(difficulty));
        }

        /// <summary>
        /// Throws on the first repeated id, so one entry can never silently overwrite another.
        /// </summary>
        private void CreateTasksLookup(IEnumerable<ChallengeTaskConfig> tasks)
        {
            taskConfigLookup = new Dictionary<int, ChallengeTaskConfig>();
            foreach (var taskConfig in tasks)
            {
                if (taskConfigLookup.ContainsKey(taskConfig.Id))
                {
                    throw new Exception($"Challenge task with id '{taskConfig.Id}' is already present in the dictionary!");
                }

                taskConfigLookup[taskConfig.Id] = taskConfig;
            }
        }

        /// <summary>
        /// Same duplicate check as for tasks, applied to challenge ids.
        /// </summary>
        private void CreateChallengeLookup(IEnumerable<ChallengeConfig> challenges)
        {
            challengeConfigLookup = new Dictionary<int, ChallengeConfig>();
            foreach (var challenge in challenges)
            {
                if (challengeConfigLookup.ContainsKey(challenge.Id))
                {
                    throw new Exception($"Challenge with id '{challenge.Id}' is already present in the dictionary!");
                }

                challengeConfigLookup[challenge.Id] = challenge;
            }
        }

        /// <summary>
        /// Same duplicate check, keyed by the difficulty enum value.
        /// </summary>
        private void CreateDifficultiesLookup(IEnumerable<ChallengeTaskDifficultyConfig> difficulties)
        {
            difficultyConfigLookup = new Dictionary<ChallengeTaskDifficulty, ChallengeTaskDifficultyConfig>();
            foreach (var difficultyConfig in difficulties)
            {
                if (difficultyConfigLookup.ContainsKey(difficultyConfig.Id))
                {
                    throw new Exception($"Challenge difficulty '{difficultyConfig.Id}' is already present in the dictionary!");
                }

                difficultyConfigLookup[difficultyConfig.Id] = difficultyConfig;
            }
        }

        /// <summary>
        /// Filters TaskRewards once per configured difficulty, keeps JSON order, and records the
        /// sum of the frequencies. A difficulty with no rewards gets an empty list and a total of
        /// 0, so GetRewardConfig returns null for it.
        /// </summary>
        private void CreateTaskRewardLookup(ChallengesConfig challengesConfig)
        {
            taskRewardLookup = new Dictionary<ChallengeTaskDifficulty, List<ChallengesTaskRewardDropChance>>();
            totalRewardFrequencyLookup = new Dictionary<ChallengeTaskDifficulty, int>();
            foreach (var difficulty in difficultyConfigLookup.Keys)
            {
                taskRewardLookup[difficulty] = new List<ChallengesTaskRewardDropChance>();
                var rewardConfigsPerDifficulty = Array.FindAll(challengesConfig.TaskRewards, y => y.Difficulty == difficulty);
                int totalFrequency = 0;
                foreach (var rewardConfig in rewardConfigsPerDifficulty)
                {
                    taskRewardLookup[difficulty].Add(new ChallengesTaskRewardDropChance
                    {
                        Frequency = rewardConfig.Frequency,
                        RewardConfig = rewardConfig.RewardConfig
                    });
                    totalFrequency += rewardConfig.Frequency;
                }

                totalRewardFrequencyLookup[difficulty] = totalFrequency;
            }
        }
    }
    
    /// <summary>
    /// A reward and its weight, copied from ChallengesTaskRewardConfig. The difficulty is dropped
    /// because it becomes the lookup key.
    /// </summary>
    public class ChallengesTaskRewardDropChance
    {
        public int Frequency { get; set; }

        public RewardConfig RewardConfig { get; set; }
    }
}
