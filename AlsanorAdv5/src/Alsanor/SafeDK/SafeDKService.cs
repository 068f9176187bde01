namespace Alsanor.SafeDK
{
    /// <summary>
    /// Always uses the Android implementation, whatever the platform.
    /// </summary>
    public class SafeDKService : ISafeDKService
    {
        private readonly ISafeDKService _service;

        public SafeDKService()
        {
            _service = new Android.AndroidSafeDKService();
        }

        public string GetUserId() {
            return _service.GetUserId();
        }
    }
}
