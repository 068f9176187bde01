/*
 * Config service with a coroutine Init that provides the version config and the game config. It
 * returns A/B test groups and a personalisation string, and the groups can be overridden and
 * reverted.
 */
using System.Collections;

namespace Alsanor.Adv5.Services
{
    public interface IConfigService
    {
        IEnumerator Init();

        SupportedVersionConfig GetVersionConfig();

        Config GetConfig();

        string ABTestGroups();

        string PersonalisationString();

        void OverrideABTestGroups(string newGroups);

        void RevertABTestGroups();
    }
}
