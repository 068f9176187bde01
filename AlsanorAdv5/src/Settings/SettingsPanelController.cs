using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Settings
{
    /// <summary>
    /// Base of the controllers of the settings popup's panels (one a tab). The settings
    /// controller injects a panel, calls Init once, SetActive when its tab is chosen or left, and
    /// OnHide when the popup closes.
    /// </summary>
    public abstract class SettingsPanelController : IDisposable
    {
        private readonly GameObject panel;

        [Inject]
        public InjectionService InjectionService { protected get; set; }

        [Inject]
        public LocalisationService LocalisationService { protected get; set; }

        protected SettingsPanelController(GameObject panel)
        {
            this.panel = panel;
        }

        public abstract void Init();

        public virtual void SetActive(bool value)
        {
            panel.SetActive(value);
        }

        public virtual void OnHide()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
