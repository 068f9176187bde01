/*
 * Holds the ordered star views that SceneBrowserStarBarViewController updates by array index.
 */
using UnityEngine;

namespace Alsanor.Adv5.SceneBrowser
{
    public class SceneBrowserStarBarView : MonoBehaviour
    {
        public SceneBrowserStarView[] StarViews;
    }
}
