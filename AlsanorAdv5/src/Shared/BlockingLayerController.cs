/*
 * Controls a full-screen blocking layer. In its visible mode it shows a half-transparent
 * background and a spinner, and Init starts it both visible and active.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
    public class BlockingLayerController : SceneController<BlockingLayerController, BlockingLayerRoot>, IBackButtonHandler
    {
        public override IEnumerator Init()
        {
            SetVisible(true);
            SceneRoot.gameObject.SetActive(true);
            return base.Init();
        }

        public void SetVisible(bool visible)
        {
            SceneRoot.Background.color = SceneRoot.Background.color.GetColorWithAlpha(visible ? 0.5f : 0f);
            SceneRoot.Spinner.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Only deactivates the root; the background alpha and the spinner state are left as they
        /// were.
        /// </summary>
        public void Close()
        {
            SceneRoot.gameObject.SetActive(false);
        }

        public void OnBackButton()
        {
        }
    }
}
