/*
 * Holds references assigned in the Unity Inspector to the book's animator, animation event
 * dispatcher, cover view, and its border, tint and sprite lists; it has no logic.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.SceneBrowser;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Journal
{
    public class JournalBookView : MonoBehaviour
    {
        public Animator Animator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public BookCoverView BookCoverView;
        public List<Image> BookBorderImages;
        public List<Sprite> BookVolumeBorderSprite;
        public List<Image> BookTintImages;

    }
}
