/*
 * Controls the font test scene. Init wires up the quit button, activates the root object and then
 * runs the base init. Quitting only deactivates the root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Testing
{
    public class FontTestController : SceneController<FontTestController, FontTestRoot>
    {
        public override IEnumerator Init()
        {
            AddListeners();
            SceneRoot.gameObject.SetActive(true);

            return base.Init();
        }

        void AddListeners()
        {
            SceneRoot.QuitButton.onClick.AddListener(OnQuitButton);
        }

        /// <summary>
        /// The listener stays attached after deactivation, so the button still works if the root is
        /// shown again.
        /// </summary>
        void OnQuitButton() => SceneRoot.gameObject.SetActive(false);
    }
}
