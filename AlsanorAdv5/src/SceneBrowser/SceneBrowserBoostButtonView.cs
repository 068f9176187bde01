using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// A boost button of the scene browser (star boost, energy discount): the icon is greyed and
    /// the effect stopped while the boost can't be used.
    /// </summary>
    public class SceneBrowserBoostButtonView : MonoBehaviour
    {
        public Button Button;
        public ColorFxImage Icon;
        public ParticleSystem ActiveButtonEffect;
    }
}
