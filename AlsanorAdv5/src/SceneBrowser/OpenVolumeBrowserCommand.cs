/*
 * Loads the volume browser scene additively through the injected scene loader, then initializes
 * its controller once loading completes.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Coroutines = Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class OpenVolumeBrowserCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader
        {
            private get;
            set;
        }

        public IEnumerator Execute()
        {
            // Nothing loads until the caller iterates the returned enumerator, and Init runs only
            // after the load yields its controller.
            return Coroutines.ContinueWith(SceneLoader
                    .Load<VolumeBrowserController>(typeof(VolumeBrowserRoot), LoadSceneMode.Additive, true), controller =>
                controller.Init());
        }
    }
}
