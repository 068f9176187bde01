/*
 * Hearts HUD view that adds nothing beyond the shared resource HUD base.
 */
using UnityEngine;

namespace Alsanor.Adv5.Hud
{
    public class HeartsHudView : ResourceHudView
    {
    }
}
