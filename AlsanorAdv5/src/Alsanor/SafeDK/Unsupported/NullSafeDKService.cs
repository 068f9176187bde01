using Alsanor.Core.Extensions;
using Alsanor.Core.Utilities;

namespace Alsanor.SafeDK.Unsupported
{
    /// <summary>
    /// Returns an empty id on platforms without support.
    /// </summary>
    public class NullSafeDKService : ISafeDKService
    {
        public string GetUserId()
        {
            return string.Empty;
        }
    }
}
