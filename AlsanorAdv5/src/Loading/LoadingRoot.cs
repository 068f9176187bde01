/*
 * Scene references for LoadingController: the main group's texts, progress bar and CanvasGroup;
 * the basic group's container and colour-faded background; and the spinner container.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using TMPro;

namespace Alsanor.Adv5.Loading
{
    public class LoadingRoot : SceneRoot<LoadingRoot, LoadingController>
    {
        [Header("Loading Main")]
        public TextMeshProUGUI LoadingText;
        public TextMeshProUGUI ProgressText;
        public TextMeshProUGUI SbsUserIdText;
        public Image ProgressBar;
        public CanvasGroup LoadingMainGroup;

        [Header("Loading Basic")]
        public Transform LoadingBasicContainer;
        public Image LoadingBasicBackground;
        public GameObject LoadingSpinnerContainer;
    }
}
