using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Alsanor.Notifications;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The game's local notifications. Providers say what to remind the player of; when the game
    /// goes to the background their requests are scheduled on the device, and when it comes back
    /// they are cancelled. The notification that launched the game is kept for the triggers that
    /// react to it (NotificationReponse).
    /// </summary>
    public class LocalNotificationService : IDisposable
    {
        readonly NLog.Log Log = NLog.Log.Logger<LocalNotificationService>();

        readonly List<ILocalNotificationProvider> providers = new List<ILocalNotificationProvider>();

        [Inject] public INotificationService NotificationService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        OptionalResult<LocalNotificationResponse> response = OptionalResult<LocalNotificationResponse>.None;
        LifeCycle lifeCycle;

        public void Init()
        {
            string userInfo;
            response = NotificationService.CheckForLaunchFromNotification(out userInfo)
                ? OptionalResult.Some(new LocalNotificationResponse(userInfo))
                : OptionalResult<LocalNotificationResponse>.None;

            CancelNotifications();
            InitProviders();

            lifeCycle = UnityEngine.Object.FindObjectOfType<LifeCycle>();
            if (lifeCycle != null)
            {
                lifeCycle.Paused += OnPaused;
                lifeCycle.Quitting += ScheduleNotifications;
            }
        }

        /// <summary>
        /// The notification the game was launched from; None when it was started otherwise.
        /// </summary>
        public OptionalResult<LocalNotificationResponse> NotificationReponse()
        {
            return response;
        }

        /// <summary>
        /// The standard providers; the quit funnel's provider is added by the tutorial. The
        /// challenges' providers join when ChallengesStateService is built.
        /// </summary>
        public void InitProviders()
        {
            AddProvider(InjectionService.Inject(new EnergyRefillNotificationProvider()));
            AddProvider(InjectionService.Inject(new UpgradeFinishedNotificationProvider()));
            AddProvider(InjectionService.Inject(new NewChapterAvailableNotificationProvider()));
            AddProvider(InjectionService.Inject(new ShrubShopRefilledNotificationProvider()));
            AddProvider(InjectionService.Inject(new DailyLoginBonusNotificationProvider()));
        }

        public void AddProvider(ILocalNotificationProvider provider)
        {
            providers.Add(provider);
        }

        public void ClearProviders()
        {
            providers.Clear();
        }

        /// <summary>
        /// Schedules every provider's requests, numbered in order; a provider that fails is
        /// skipped so the others still remind the player.
        /// </summary>
        public void ScheduleNotifications()
        {
            CancelNotifications();
            int id = 1;
            foreach (ILocalNotificationProvider provider in providers.ToArray())
            {
                List<LocalNotificationRequest> requests;
                try
                {
                    requests = provider.GetNotificationData();
                }
                catch (Exception e)
                {
                    Log.Warn("{0} failed: {1}", provider.GetType().Name, e.Message);
                    continue;
                }

                if (requests == null)
                {
                    continue;
                }

                foreach (LocalNotificationRequest request in requests)
                {
                    NotificationService.Schedule(new NotificationSettings
                    {
                        Id = id++,
                        Title = request.AdditionalTitle,
                        Message = request.Message,
                        FireDate = Scheduler.UtcNow.AddSeconds(request.TimeInSeconds),
                        UserInfo = request.UserInfo == null ? null : JSON.Serialize(request.UserInfo),
                        BadgeCount = request.ShowBadge ? 1 : 0
                    });
                }
            }
        }

        void CancelNotifications()
        {
            NotificationService.CancelAll();
            NotificationService.ClearAll();
        }

        void OnPaused(bool paused)
        {
            if (paused)
            {
                ScheduleNotifications();
            }
            else
            {
                CancelNotifications();
            }
        }

        public void Dispose()
        {
            if (lifeCycle != null)
            {
                lifeCycle.Paused -= OnPaused;
                lifeCycle.Quitting -= ScheduleNotifications;
                lifeCycle = null;
            }
            providers.Clear();
        }
    }
}
