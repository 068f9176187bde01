// Stand-in for the device's push registration (Firebase Cloud Messaging's token): a token made once for this
// device, kept in the data folder (ADV5_DATA) as a device keeps it, and handed out by the push SDKs' stand-ins.
using System;
using System.IO;

namespace Firebase.Messaging
{
    internal static class DevicePushToken
    {
        public static string Get()
        {
            var file = Path.Combine(UnityEngine.Application.persistentDataPath, "device-push-token");
            if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"));
            return File.ReadAllText(file).Trim();
        }
    }
}
