/*
 * Opens the shrub shop. If the shrub loyalty card switch is on it loads the V2 shop scene,
 * otherwise the original one. Either scene is loaded additively, so the current scenes stay
 * loaded, and Display is then called on the loaded controller.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class OpenShrubShopCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        
        [Inject] 
        public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

        public IEnumerator Execute()
        {
            if (FeatureSwitchesConfigService.IsShrubLoyaltyCardEnabled())
            {
                return SceneLoader.Load<ShrubShopV2Controller>(typeof(ShrubShopV2Root), LoadSceneMode.Additive)
                    .ContinueWith(controller => controller.Display());
            }

            return SceneLoader.Load<ShrubShopController>(typeof(ShrubShopRoot), LoadSceneMode.Additive)
                .ContinueWith(controller => controller.Display());
        }
    }
}
