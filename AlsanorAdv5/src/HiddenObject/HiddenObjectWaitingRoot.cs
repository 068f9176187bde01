/*
 * Scene root paired with HiddenObjectWaitingController that exposes a single title text label.
 */
using UnityEngine;
using TMPro;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
    public class HiddenObjectWaitingRoot : SceneRoot<HiddenObjectWaitingRoot, HiddenObjectWaitingController>
    {
        public TextMeshProUGUI TitleText;
    }
}
