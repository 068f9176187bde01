/*
 * Shows or hides the anniversary speedup ribbon and effect together, using one flag read from the
 * injected energy constants config. The view is supplied when the controller is built, and the
 * service is set afterwards by injection.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Hud
{
    public class AnniversarySpeedupView : MonoBehaviour
    {
        public GameObject Ribbon;
        public GameObject SpeedupEffect;
    }

    public class AnniversarySpeedupViewController
    {
        private readonly AnniversarySpeedupView view;

        public AnniversarySpeedupViewController(AnniversarySpeedupView view)
        {
            this.view = view;
        }

        /// <summary>
        /// Set by injection; the private getter means only this controller reads it.
        /// </summary>
        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get;  set; }

        /// <summary>
        /// Call only after injection, since the flag is read through the service on every call.
        /// </summary>
        public void Init()
        {
            var isActive = ConstantsConfigService.EnergyConstantsConfig.IsAnniversarySpeedupActive;
            view.Ribbon.gameObject.SetActive(isActive);
            view.SpeedupEffect.gameObject.SetActive(isActive);
        }
    }
}
