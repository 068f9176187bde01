/*
 * Settings button that loads the settings popup with its transform on click; Refresh is empty.
 */
using System.CodeDom;
using Alsanor.Adv5.Settings;
using Alsanor.Adv5.Shared;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.IslandUI
{
    public class SettingsButtonViewController : HSNotificationButtonViewController
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        protected override void OnButtonClicked()
        {
            // The popup controller is initialized with the button transform.
            PopupLoader.Load<SettingsRoot, SettingsController> (controller => controller.Init(view.ButtonTransform)).
            StartAndCatch ();
        }

        public override void Refresh ()
        {
        }
    }
}
