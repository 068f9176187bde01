using UnityEngine;

namespace Alsanor.SafeDK.Android
{
    /// <summary>
    /// Reads the user id through a Java plugin object; only usable on Android.
    /// </summary>
    public class AndroidSafeDKService : ISafeDKService
    {
        private readonly AndroidJavaObject plugin;

        public AndroidSafeDKService()
        {
            plugin = new AndroidJavaObject("com.alsanor.safedk.SafeDKService");
        }

        public string GetUserId()
        {
            return plugin.Call<string>("GetUserId");
        }
    }
}
