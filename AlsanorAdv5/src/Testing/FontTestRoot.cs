/*
 * Scene root for the font test, exposing only its quit button.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Testing
{
    public class FontTestRoot : SceneRoot<FontTestRoot, FontTestController>
    {
        public Button QuitButton;
    }
}
