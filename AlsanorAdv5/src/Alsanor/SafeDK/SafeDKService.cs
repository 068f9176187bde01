using UnityEngine;

namespace Alsanor.SafeDK
{
    /// <summary>
    /// Uses the implementation of the platform it runs on: Android's Java plug-in, iOS's native
    /// one, and none elsewhere (the editor).
    /// </summary>
    public class SafeDKService : ISafeDKService
    {
        private readonly ISafeDKService _service;

        public SafeDKService()
        {
            if (Application.platform == RuntimePlatform.Android)
                _service = new Android.AndroidSafeDKService();
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                _service = new iOS.IOSSafeDKService();
            else
                _service = new Unsupported.NullSafeDKService();
        }

        public string GetUserId() {
            return _service.GetUserId();
        }
    }
}
