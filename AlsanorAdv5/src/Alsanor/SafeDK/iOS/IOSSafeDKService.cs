using System.Runtime.InteropServices;

namespace Alsanor.SafeDK.iOS
{
    public class IOSSafeDKService : ISafeDKService
    {
#if UNITY_IOS
        [DllImport("__Internal")]
        private static extern string AlsanorSafeDKGetUserId();
#else
        private static string AlsanorSafeDKGetUserId()
        {
            return "NotSupportedInEditor";
        }
#endif

        public string GetUserId()
        {
            return AlsanorSafeDKGetUserId();
        }
    }
}
