/*
 * Sends one named tracking call with a dictionary of data.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public interface IPlayTestCloudTrackingService
    {
        void Track(string callName, Dictionary<string, object> data);
    }
}
