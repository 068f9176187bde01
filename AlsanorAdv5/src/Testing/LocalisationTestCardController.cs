/*
 * Sets a card's title and, on each button click, calls buttonAction to get a new coroutine and
 * starts it with StartAndCatch.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Testing
{
    public class LocalisationTestCardController
    {
        public void Init(LocalisationTestCard view, string title, Func<IEnumerator> buttonAction)
        {
            view.TitleText.text = title;
            view.Button.onClick.AddListener(() => buttonAction().StartAndCatch());
        }
    }
}
