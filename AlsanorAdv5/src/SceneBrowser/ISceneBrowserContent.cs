/*
 * A page of the scene browser, shown and hidden as coroutines in a given transition direction.
 * AfterNewContentDisplayed is a separate hook, three flags tell which button groups are visible,
 * and SetBackgroundPosition receives the background controller.
 */
using System.Collections;

namespace Alsanor.Adv5.SceneBrowser
{
    public interface ISceneBrowserContent
    {
        IEnumerator Display(SceneBrowserTransition direction);

        IEnumerator Hide(SceneBrowserTransition direction);

        void AfterNewContentDisplayed();

        bool HasBoostButtonsVisible { get; }

        bool HasVolumeButtonsVisible { get; }

        bool HasChapterNavigationVisible { get; }

        void SetBackgroundPosition(SceneBrowserBackgroundController sceneBrowserBackgroundController);
    }
}
