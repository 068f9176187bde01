/*
 * Resource HUD view with an added Fill image set from outside.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Hud
{
    public class VideoAdHudView : ResourceHudView
    {
        public Image Fill;
    }
}
