using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Makes the GameObject that an SDK runs its behaviours on: one per name, kept across scene
    /// loads, so a second Init finds the first host instead of adding another.
    /// </summary>
    public static class SDKHostUtil
    {
        public static GameObject CreateHost(string name)
        {
            GameObject host = GameObject.Find(name);
            if (host == null)
            {
                host = new GameObject(name);
                Object.DontDestroyOnLoad(host);
            }

            return host;
        }
    }
}
