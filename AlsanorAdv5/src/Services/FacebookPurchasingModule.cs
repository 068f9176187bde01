/*
 * Purchasing module that registers an injected Facebook store under the name FacebookStore only
 * when running as a WebGL player. On any other platform Configure registers nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing.Extension;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services {
  public class FacebookPurchasingModule : AbstractPurchasingModule {
    [Inject]
    public InjectionService InjectionService { private get; set; }

    public override void Configure() {
      if (Application.platform == RuntimePlatform.WebGLPlayer) {
        FacebookStore facebookStore = InjectionService.Inject(new FacebookStore());
        RegisterStore("FacebookStore", facebookStore);
      }
    }
  }
}
