/*
 * Signed transition directions in which opposite moves share a magnitude and differ in sign, such
 * as Left -1 and Right 1.
 */
namespace Alsanor.Adv5.SceneBrowser
{
    public enum SceneBrowserTransition
    {
        Left = -1,
        Right = 1,
        ToVolumeBrowser = 2,
        FromVolumeBrowser = -2
    }
}
