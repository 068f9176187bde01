/*
 * Exposes the scene unlock popup's buttons, texts, images, containers and animation hooks as
 * public fields. The generic PopupSceneRoot base binds it to SceneUnlockPopupController.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class SceneUnlockPopupRoot : PopupSceneRoot<SceneUnlockPopupRoot, SceneUnlockPopupController>
    {
        public UnityEngine.UI.Button InvestigateButton;
        public UnityEngine.UI.Button CancelButton;
        /// <summary>
        /// Unlike the two buttons, the background is a PointerListener rather than a Button.
        /// </summary>
        public Alsanor.Adv5.Core.PointerListener BlockingBackground;
        public CanvasGroup BackgroundCanvasGroup;
        public RectTransform PopupContainer;
        public TMPro.TextMeshProUGUI Title;
        public TMPro.TextMeshProUGUI SceneName;
        public TMPro.TextMeshProUGUI SceneNumber;
        public TMPro.TextMeshProUGUI PlayPreviousSceneText;
        public TMPro.TextMeshProUGUI InvestigateButtonText;
        public UnityEngine.UI.Image SceneThumbnail;
        public UnityEngine.UI.Image LoadingIndicator;
        public Transform CharacterContainer;
        public Animator Animator;
        public AnimationEventDispatcher AnimationEventDispatcher;
    }
}
