/*
 * Reports achievement progress to Google Play Games through Unity's Social API and
 * PlayGamesPlatform, and saves the sign-in outcome into game state. Init activates the platform
 * and registers one injected instance per achievement type. Authenticate signs in and stores the
 * connected or disconnected state. Every update or display call returns silently while the user is
 * signed out, so nothing is queued for a later sign-in.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace Alsanor.Adv5.Services
{
    public class GooglePlayGamesAchievementService : IAchievementService
    {
        private readonly NLog.Log Log = NLog.Log.Logger<GooglePlayGamesAchievementService>();

        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public SocialStateService SocialStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        /// <summary>
        /// Keyed by concrete achievement type, so each type is registered once; a second Add of the
        /// same type would throw. Both maps stay empty until Init runs, so earlier update calls do
        /// nothing.
        /// </summary>
        private Dictionary<Type, IAchievement> achievements = new Dictionary<Type, IAchievement>();
        private Dictionary<Type, IIncrementalAchievement> incrementalAchievements = new Dictionary<Type, IIncrementalAchievement>();

        public void Init()
        {
            Log.Info("Init GooglePlayGamesAchievementService");

            // Activate installs Play Games as the active Unity Social platform, which the
            // Social.localUser and Social.ReportProgress calls below rely on.
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();

            InitAchievements();
        }
                
        public IEnumerator Authenticate()
        {
            Log.Info("Start GPGS authentication");
            // The Authenticate callback completes this wait object; the returned coroutine yields
            // until then and passes the success flag to HandleAuthenticationResult, so state is
            // saved only if the caller runs the enumerator.
            var game = new WaitForCompletion<bool>();
            UnityEngine.Social.localUser.Authenticate(game.Complete);
            return game.Await().ContinueWith((bool result) => HandleAuthenticationResult(result));
        }

        public bool IsAuthenticated()
        {
            return UnityEngine.Social.localUser.authenticated;
        }

        public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
            // The disconnected state is force-saved at once rather than waiting for a regular
            // save.
            GameStateService.Save(SocialStateService.GooglePlayGamesStateService.Disconnect);
            GameStateService.ForceSaveGameState();
        }

        public void UpdateAchievement<T>() where T : IAchievement
        {
            if (!IsAuthenticated()) return;

            IAchievement achievement;
            // Types not registered in InitAchievements are skipped without error.
            if (achievements.TryGetValue(typeof(T), out achievement))
            {
                UpdateAchievement(achievement);
            }
        }

        public void UpdateIncrementalAchievement<T>() where T : IIncrementalAchievement
        {
            if (!IsAuthenticated()) return;

            IIncrementalAchievement achievement;
            if (incrementalAchievements.TryGetValue(typeof(T), out achievement))
            {
                UpdateIncrementalAchievement(achievement);
            }
        }

        public void UpdateAllAchievements()
        {
            if (!IsAuthenticated()) return;

            foreach (IAchievement achievement in achievements.Values)
            {
                UpdateAchievement(achievement);
            }

            foreach (IIncrementalAchievement incrementalAchievement in incrementalAchievements.Values)
            {
                UpdateIncrementalAchievement(incrementalAchievement);
            }
        }

        public void ShowAchievements()
        {
            if (!IsAuthenticated())
            {
                return;
            }

            UnityEngine.Social.ShowAchievementsUI();
        }

        #region Private Methods
        private void InitAchievements()
        {
            AddAchievement<ChapterAchievement>();
            AddAchievement<SeasonalAchievement>();

            AddIncrementalAchievement<StarAchievement>();
            AddIncrementalAchievement<PhotoAchievement>();
            AddIncrementalAchievement<LevelAchievement>();
            AddIncrementalAchievement<BuildingAchievement>();
        }

        /// <summary>
        /// Created with the parameterless constructor and passed through InjectionService, so its
        /// injected dependencies are set before GetId or GetProgress is called.
        /// </summary>
        private void AddAchievement<T>() where T : IAchievement, new()
        {
            achievements.Add(typeof(T), InjectionService.Inject(new T()));
        }

        private void AddIncrementalAchievement<T>() where T : IIncrementalAchievement, new()
        {
            incrementalAchievements.Add(typeof(T), InjectionService.Inject(new T()));
        }

        private void HandleAuthenticationResult(bool result)
        {
            Log.Info($"GPGS authentication success: {result}");
            // Connect or Disconnect runs inside the Save callback, and ForceSaveGameState then
            // writes it out; any false result stores the disconnected state.
            GameStateService.Save(() =>
            {
                if (result)
                {
                    SocialStateService.GooglePlayGamesStateService.Connect();
                }
                else
                {
                    SocialStateService.GooglePlayGamesStateService.Disconnect();
                }
            });
            GameStateService.ForceSaveGameState();
        }

        private void UpdateAchievement(IAchievement achievement)
        {
            var id = achievement.GetId();
            var progress = achievement.GetProgress();
            // The callback only logs the result, so a failed report is not retried here.
            UnityEngine.Social.ReportProgress(id, progress,
                        (bool success) => Log.Info($"Report achievement progress for '{achievement}:{id}'({progress}): {success}"));
        }

        private void UpdateIncrementalAchievement(IIncrementalAchievement achievement)
        {
            var id = achievement.GetId();
            var progress = achievement.GetProgress();
            // SetStepsAtLeast sends an absolute step total, so resending every value from
            // UpdateAllAchievements does not add steps twice.
            PlayGamesPlatform.Instance.SetStepsAtLeast(id, progress,
                        (bool success) => Log.Info($"Report incremental achievement progress for '{achievement}:{id}'({progress}): {success}"));
        }

        #endregion
    }
}
