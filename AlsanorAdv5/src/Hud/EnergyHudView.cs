/*
 * Energy HUD view that also runs in edit mode, adding a fill bar, an optional timer panel and the
 * anniversary speedup display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Hud
{
    [ExecuteInEditMode]
    public class EnergyHudView : ResourceHudView
    {
        public Image Fill;
        public Button AddButton;
        public bool ShowTimer;
        public GameObject TimerPanel;
        public TextMeshProUGUI TimerText;

        public AnniversarySpeedupView AnniversarySpeedupView;
    }
}
