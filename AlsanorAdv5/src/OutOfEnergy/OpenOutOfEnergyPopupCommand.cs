using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.OutOfEnergy
{
    /// <summary>
    /// Opens the out-of-energy popup from the button the player tapped. It starts opening at
    /// once, so callers that do not run the routine still get it; the routine ends when it is
    /// shown (at once when it can not open on top of the popup shown now).
    /// </summary>
    public class OpenOutOfEnergyPopupCommand : ICommandAsync
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        private readonly RectTransform origin;
        private readonly OutOfEnergyFunnelSource source;

        public OpenOutOfEnergyPopupCommand(RectTransform origin, OutOfEnergyFunnelSource source)
        {
            this.origin = origin;
            this.source = source;
        }

        public IEnumerator Execute()
        {
            return PopupLoader.Load<OutOfEnergyRoot, OutOfEnergyController>(LoadSceneMode.Additive, true,
                    controller => controller.Init(origin, source), false)
                .Await();
        }
    }
}
