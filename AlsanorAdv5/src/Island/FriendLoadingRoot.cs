/*
 * Scene root holding the loading screen's animator, two headline labels, tip label and progress
 * image, which FriendLoadingController fills and animates.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using TMPro;

namespace Alsanor.Adv5.Island
{
    public class FriendLoadingRoot : SceneRoot<FriendLoadingRoot, FriendLoadingController>
    {
        public Animator ScreenAnimator;
        public TextMeshProUGUI Headline1;
        public TextMeshProUGUI Headline2;
        public TextMeshProUGUI Tipp;
        public Image ProgressBar;
    }
}
