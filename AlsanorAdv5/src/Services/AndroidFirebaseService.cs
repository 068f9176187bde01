/*
 * Starts an asynchronous Firebase dependency check in Init and subscribes to
 * FirebaseMessaging.TokenReceived only if the check reports Available. Each non-empty push token
 * that arrives is cached and forwarded to every registered listener. A listener that registers
 * after a token has arrived gets the cached token at once inside Register. Dispose clears the
 * listeners and unsubscribes from the token event under the same lock used to subscribe. No token
 * can reach listeners before Init has run.
 */
using System;
using Firebase;
using Firebase.Messaging;
using NLog;
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class AndroidFirebaseService : IFirebaseService
    {
        /// <summary>
        /// Holds the result of the last dependency check. Dispose reads it to decide whether an
        /// event subscription exists to remove.
        /// </summary>
        private DependencyStatus dependencyStatus;
        private readonly Log Log = Log.Logger<AndroidFirebaseService>();
        private readonly HashSet<IFirebaseListener> listeners = new HashSet<IFirebaseListener>();
        private readonly object lockObject = new object();
        /// <summary>
        /// Last non-empty token received. It stays None until the first token event, so Register
        /// replays nothing before then.
        /// </summary>
        private OptionalResult<string> pushToken = OptionalResult<string>.None;

        public AndroidFirebaseService()
        {
        }

        public void Init()
        {
            // Reset to a non-available value until the async check completes, so a Dispose that
            // runs before completion skips unsubscribing.
            dependencyStatus = DependencyStatus.UnavailableOther;
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                // Any other status falls through to the warning, and no listeners are ever
                // notified.
                dependencyStatus = task.Result;
                if (dependencyStatus == DependencyStatus.Available)
                {
                    RegisterListeners();
                }
                else
                {
                    Log.Warn("Firebase dependency error: {0}", dependencyStatus);
                }
            });
        }

        public void Dispose()
        {
            listeners.Clear();
            // Mirrors Init: only the Available path subscribed, so only that path has a handler to
            // remove.
            if (dependencyStatus == DependencyStatus.Available)
            {
                lock (lockObject)
                {
                    try
                    {
                        FirebaseMessaging.TokenReceived -= OnTokenReceived;
                    }
                    catch (Exception exception)
                    {
                        Log.Warn("failed disposing firebase " + exception.Message);
                    }
                }
            }
        }

        public void Register(IFirebaseListener listener)
        {
            listeners.Add(listener);
            // Replays the cached token so a listener that registers late does not miss the token
            // that was already delivered.
            if (pushToken.HasValue)
            {
                listener.OnTokenReceived(pushToken.Value);
            }
        }

        public void Unregister(IFirebaseListener listener)
        {
            listeners.Remove(listener);
        }

        private void RegisterListeners()
        {
            lock (lockObject)
            {
                FirebaseMessaging.TokenReceived += OnTokenReceived;
            }
        }

        private void OnTokenReceived(object sender, TokenReceivedEventArgs e)
        {
            Log.Debug("Firebase OnTokenReceived");
            // Null arguments and empty tokens are ignored, and the previously cached token is
            // kept.
            if (e != null && !string.IsNullOrEmpty(e.Token))
            {
                Log.Debug("Firebase Token: {0}", e.Token);
                pushToken = OptionalResult.Create(e.Token);
                foreach (var listener in listeners)
                {
                    listener.OnTokenReceived(e.Token);
                }
            }
        }
    }
}
