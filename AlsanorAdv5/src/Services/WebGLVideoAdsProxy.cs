/*
 * A MonoBehaviour receives ad request and show results as JSON strings and passes each one to the
 * completion object that waiting code observes. CreateServiceProxy finds or creates the one object
 * named ProxyGameObjectName. Init must supply both completions before either callback arrives, and
 * Dispose resets them.
 */
using System;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;

using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class WebGLVideoAdsProxy : MonoBehaviour, IDisposable
    {
        public const string ProxyGameObjectName = "VideoAdsServiceProxy";

        private readonly Log Log = Log.Logger<WebGLVideoAdsProxy>();
        private WaitForCompletion<WebGLVideoAdRequestResponse> waitForInit;
        private WaitForCompletion<WebGLVideoAdShowResponse> waitForDisplay;

        public static WebGLVideoAdsProxy CreateServiceProxy()
        {
            var proxyObject = GameObject.Find(ProxyGameObjectName);

            if (proxyObject == null)
            {
                proxyObject = new GameObject(ProxyGameObjectName);
                // Only a newly created object gets these components, and an existing one is reused
                // as found.
                proxyObject.AddComponent<DontDestroyOnLoad>();
                return proxyObject.AddComponent<WebGLVideoAdsProxy>();
            }

            return proxyObject.GetComponent<WebGLVideoAdsProxy>();
        }

        public void Init(WaitForCompletion<WebGLVideoAdRequestResponse> waitForInit,
            WaitForCompletion<WebGLVideoAdShowResponse> waitForDisplay)
        {
            this.waitForInit = waitForInit;
            this.waitForDisplay = waitForDisplay;
        }

        public void Dispose()
        {
            // Both fields must have been set by Init, or these calls fail on null.
            waitForInit.Reset();
            waitForDisplay.Reset();
        }

        public void OnRequestCallback(string json)
        {
            // Each callback deserializes its own response type and completes only its matching
            // waiter.
            var response = JSON.Deserialize<WebGLVideoAdRequestResponse>(json);
            Log.Debug("OnRequestCallback: {0}", response.IsAvailable);
            waitForInit.Complete(response);
        }

        public void OnShowCallback(string json)
        {
            var response = JSON.Deserialize<WebGLVideoAdShowResponse>(json);
            Log.Debug("OnShowCallback: {0}, {1}", response.IsSuccess, response.IsAvailable);
            waitForDisplay.Complete(response);
        }
    }
}
