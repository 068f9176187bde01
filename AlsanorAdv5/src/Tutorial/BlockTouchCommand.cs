/*
 * Loads the touch overlay scene additively for its controller, returning the loader's enumerator
 * so a calling coroutine can wait until the load completes.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using static Alsanor.Adv5.Core.CoroutinesExtension;

namespace Alsanor.Adv5.Tutorial
{
    public class BlockTouchCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public IEnumerator Execute()
        {
            return SceneLoader.Load<TouchOverlayController>(typeof(TouchOverlayRoot), LoadSceneMode.Additive, false);
        }
    }
}
