/*
 * Ends a won hidden-object round. It first closes the session and scoring, then computes the
 * star-boost bonus. Inside the game-state save callback it records the result and hands out
 * rewards, challenge progress, accomplishments and shop unlocks. Star counts are captured before
 * the save, so the callback can compare them with the values after FinishHiddenObjectScene and
 * detect a newly earned star. Session.HasUnlockedStar is set inside the callback and read by
 * UpdateMastery and RewardBox, so those must run after it. Funnel, end-of-round and
 * first-adventure-unlock tracking are sent around the save.
 */
using System;
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
    public class FinishSceneCommand : ICommand
    {
        private readonly Log Log = Log.Logger<FinishSceneCommand>();

        /// <summary>
        /// Scene ids that report a funnel step when finished during the guided funnel; any other
        /// scene sends no funnel event.
        /// </summary>
        private static readonly Dictionary<string, FunnelTrackingStep> hoSceneEndFunnelSteps =
            new Dictionary<string, FunnelTrackingStep>
            {
                {"001-01", FunnelTrackingStep.FirstHoSceneEnd},
                {"001-02", FunnelTrackingStep.SecondHoSceneEnd},
                {"001-03", FunnelTrackingStep.ThirdHoSceneEnd},
                {"001-04", FunnelTrackingStep.FourthHoSceneEnd},
                {"001-05", FunnelTrackingStep.FifthHoSceneEnd},
                {"002-01", FunnelTrackingStep.SixthHoSceneEnd}
            };

        [Inject]
        public SceneScoring SceneScoring { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public HiddenObjectSession Session { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }

        [Inject]
        public StarBoxStateService StarBoxStateService { private get; set; }

        /// <summary>
        /// Same type as CacheStateService below; UnlockIsoItems records unlocks through this
        /// property, and UpdateMastery goes through the other one.
        /// </summary>
        [Inject]
        public CacheStateService UserStateCacheService { private get; set; }

        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public ChapterStateService ChapterStateService { private get; set; }

        [Inject]
        public AccomplishmentsStateService AccomplishmentsStateService { private get; set; }

        [Inject]
        public CacheStateService CacheStateService { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public StarBoostStateService StarBoostStateService { private get; set; }

        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }

        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        [Inject]
        public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }

        [Inject]
        public CafeConfigService CafeConfigService { private get; set; }

        public void Execute()
        {
            // The session and scoring are finished before any score is read below.
            Session.FinishScene();
            SceneScoring.Finish();
            SendFunnelSceneEndTracking();

            var sceneState = Session.Scene;
            // These are pre-save values; without them the callback could not tell whether this
            // round raised the scene's stars or crossed shop unlock thresholds.
            var previousStars = sceneState.Stars;
            var previousTotalStars = SceneStateService.TotalStars;
            var totalScore = SceneScoring.GetTotalScore();
            // The booster part is only the extra beyond the base score, truncated to int: a total
            // of 1000 with multiplier 1.5 gives (int)(1000 * 0.5) = 500, and with no active star
            // boost it is 0.
            var starBoosterScore = !Session.StarboostActive
                ? 0
                : (int)(totalScore * (StarBoostStateService.BoostMultiplier - 1));
            Session.SetBaseScore(totalScore);
            Session.SetBoosterScore(starBoosterScore);

            Debug.LogFormat("____Scene Ends: Score: {0} Starboost:{1}", totalScore, starBoosterScore);


            GameStateService.Save(() =>
            {
                // Must run first in the callback, because it updates sceneState.Stars and the
                // total star count that the lines below compare against previousStars and
                // previousTotalStars.
                SceneStateService.FinishHiddenObjectScene(sceneState, SceneScoring.GetTotalScore(),
                    Session.HasFoundClue, starBoosterScore, true);

                SendMailboxMessage();

                // True only when FinishHiddenObjectScene changed the scene's star count this
                // round.
                Session.HasUnlockedStar = previousStars != sceneState.Stars;
                var totalStars = SceneStateService.TotalStars;
                UpdateMastery(sceneState);
                RewardCoins();
                RewardChests();
                RewardBox();
                RewardTokens();
                SaveSessionAccomplishments();
                UnlockIsoItems(previousTotalStars, totalStars);
                UnlockTipShopItems(previousTotalStars, totalStars);
            });

            ChapterStateService.UpdateHighscore(sceneState);
            TrackEndOfRound();
            SendFirstAdventureSceneUnlockTracking();

            Log.Info("Finished scene: {0}, stars: {1}, mastery: {2}, clues: {3}", sceneState.Id,
                sceneState.Stars, sceneState.MasteryToNextStar, sceneState.Clues);
        }

        private void UpdateMastery(SceneState sceneState)
        {
            // Fires only on the round that earns the last star, e.g. going from MaxStarsPerScene -
            // 1 to the maximum; replaying a scene already at the maximum leaves HasUnlockedStar
            // false and skips this.
            if (Session.HasUnlockedStar && sceneState.Stars == SceneConstants.MaxStarsPerScene)
            {
                CacheStateService.SceneMastered(sceneState.Id);
                InjectionService.Inject(new UpdateVolumeMasteredCommand(sceneState)).Execute();
            }
        }

        private void SendMailboxMessage()
        {
            if (Session.HasFoundClue)
                MailboxStateService.AddSceneProgressNotificationMessage();
        }

        private void SaveSessionAccomplishments()
        {
            // Every finished round counts once toward PlayNHoRounds, and ScoreNItems advances by
            // the number of items found.
            ChallengesStateService.ProgressTask(ChallengeName.PlayNHoRounds);
            ChallengesStateService.ProgressTask(ChallengeName.ScoreNItems, Session.ItemsFound);

            if (Session.HasFoundClue)
                ChallengesStateService.ProgressTask(ChallengeName.UseNMagnifyingGlasses);

            if (EnergyStateService.AreScenesDiscounted())
                ChallengesStateService.ProgressTask(ChallengeName.DiscountedSceneRounds);

            if (Session.RankedFirst())
                AccomplishmentsStateService.IncrementRankedFirstCount();

            if (Session.EarnsPerfectBonus)
            {
                ChallengesStateService.ProgressTask(ChallengeName.GetPerfectBonus);
                AccomplishmentsStateService.IncrementPerfectScenesCount();
            }

            // Keeps the all-time best: the stored value is replaced only when this scene's
            // highscore is strictly greater.
            if (AccomplishmentsStateService.GetHighestEarnedScore() < Session.Scene.Highscore)
                AccomplishmentsStateService.SetHighestEarnedScore(Session.Scene.Highscore);


            // Net playtime is cast to int on both reads; only a strictly shorter round replaces
            // the stored fastest duration, so a tie leaves it unchanged.
            if ((int)SceneScoring.GetNetPlaytimeInMilliseconds() <
                AccomplishmentsStateService.GetFastestPlayedSceneDurationInMilliseconds())
                AccomplishmentsStateService.SetFastestPlayedSceneDuration(
                    (int)SceneScoring.GetNetPlaytimeInMilliseconds());

            if (Session.HasNewHighscore())
                ChallengesStateService.ProgressTask(ChallengeName.BeatSceneHighscore);

            if (Session.HasBeatenJack())
                ChallengesStateService.ProgressTask(ChallengeName.BeatJackInScene);
        }

        private void RewardCoins()
        {
            // The coin total both credits the wallet and advances EarnNCoins by its Amount before
            // the income event is sent.
            var totalCoins = SceneScoring.TotalCoins();
            CurrencyStateService.AddCurrency(totalCoins);
            ChallengesStateService.ProgressTask(ChallengeName.EarnNCoins, totalCoins.Amount);
            TrackCoinIncome(totalCoins);
        }

        private void RewardChests()
        {
            // Each chest item found this round is claimed. Currency rewards whose id equals the
            // lowercased CurrencyType.Coins name also count toward EarnNCoins, so chest coins and
            // score coins feed the same challenge.
            foreach (var item in Session.ItemsWithChests.Values)
            {
                item.Reward.Claim();
                var config = item.Reward.Config;
                if (config.Type == RewardType.Currency)
                    if (config.Id == CurrencyType.Coins.ToString().ToLower())
                        ChallengesStateService.ProgressTask(ChallengeName.EarnNCoins, config.Amount);

                TrackChestIncome(item);
            }
        }

        private void RewardTokens()
        {
            // Runs only when the session recorded a token item; its amount is added to the
            // time-limited event progress with the "ho" tag.
            if (Session.ItemWithToken != null)
                TimeLimitedEventStateService.AddProgress(Session.ItemWithToken.Value.Value.Amount, "ho");
        }

        private void UnlockIsoItems(int previousTotalStars, int totalStars)
        {
            // Candidates are shop configs in the range between the old and new star totals.
            // Seasonal ones unlock only if they belong to the currently active season, and all
            // others unlock directly.
            var newItems = IsoItemConfigService.GetShopConfigsInRange(previousTotalStars, totalStars);
            foreach (var config in newItems)
            {
                if (config.ShopCategory == ShopCategory.Seasonal)
                {
                    if (SeasonalStateService.IsFromCurrentActiveSeason(config.Id))
                        UserStateCacheService.AddUnlockedIsoItem(config.Id);
                }
                else
                {
                    UserStateCacheService.AddUnlockedIsoItem(config.Id);
                }
            }
        }

        private void UnlockTipShopItems(int previousTotalStars, int totalStars)
        {
        }

        private void RewardBox()
        {
            // At most one box per round, and only when a star was gained; it is a mastery box if
            // the scene is mastered after this round, otherwise a star box.
            if (Session.HasUnlockedStar)
            {
                var boxType = Session.Scene.IsMastered() ? BoxType.MasteryBox : BoxType.StarBox;

                StarBoxStateService.Add(boxType, 1);
                // e1 and e2 report the star and mastery box counts after the Add above, so the new
                // box is included.
                TrackingService.Track("star_box",
                    new Dictionary<string, object>
                    {
                        {
                            "itype",
                            boxType == BoxType.StarBox
                                ? "star"
                                : "mastery"
                        },
                        {"user_action", "obtain"},
                        {"e1", StarBoxStateService.GetAmount(BoxType.StarBox)},
                        {"e2", StarBoxStateService.GetAmount(BoxType.MasteryBox)}
                    });
                TrackingService.Track("income",
                    new Dictionary<string, object>
                    {
                        {"currency", boxType.ToString().ToLower()},
                        {"qty", 1},
                        {"stype", "end_of_round"},
                        {"stype2", "star_box"}
                    });
            }
        }

        private void SendFunnelSceneEndTracking()
        {
            // Sent only while the tutorial reports the guided funnel and the scene id is in
            // hoSceneEndFunnelSteps; for example, finishing "001-03" in the funnel tracks
            // ThirdHoSceneEnd.
            if (TutorialStateService.IsInGuidedFunnel() && hoSceneEndFunnelSteps.ContainsKey(Session.Scene.Id))
            {
                TrackingService.TrackFunnel(hoSceneEndFunnelSteps[Session.Scene.Id], false);
            }
        }

        private void SendFirstAdventureSceneUnlockTracking()
        {
            // Compares the total with the star threshold configured for scene "001-06" by
            // equality. The event therefore fires whenever a round ends with the total exactly at
            // that threshold, including later rounds that leave it there.
            var sceneConfig = SceneConfigService.GetConfig("001-06");
            if (SceneStateService.TotalStars == sceneConfig.Unlock.Stars)
            {
                TrackingService.TrackFunnel(FunnelTrackingStep.FirstAdvSceneUnlock, false);
            }
        }

        private void TrackEndOfRound()
        {
            Session.SendRoundEndTracking(SceneOutcome.Won);
        }

        private void TrackChestIncome(ChestAndReward chestAndReward)
        {
            // Starts from the reward's own tracking parameters and overwrites stype and stype2 to
            // mark chest income at round end.
            var parameters = chestAndReward.Reward.DefaultTrackingParameters();
            parameters["stype"] = "end_of_round";
            parameters["stype2"] = "chests";
            TrackingService.Track("income", parameters);
        }

        private void TrackCoinIncome(CostConfig reward)
        {
            // The currency name is the lowercased CurrencyType, in the same form RewardBox uses
            // for box income.
            TrackingService.Track("income",
                new Dictionary<string, object>
                {
                    {"currency", reward.CurrencyType.ToString().ToLower()},
                    {"qty", reward.Amount},
                    {"stype", "end_of_round"},
                    {"stype2", "coins"}
                });
        }
    }
}
