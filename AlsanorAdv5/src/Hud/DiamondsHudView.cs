/*
 * Diamonds HUD view that also runs in edit mode, with an optional add button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Hud
{
    [ExecuteInEditMode]
    public class DiamondsHudView : ResourceHudView
    {
        public bool ShowAddButton;
        public Button AddButton;
    }
}
