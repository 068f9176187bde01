using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Announces a scene the player's flowers have just unlocked: its name and number. Investigate
    /// closes the popup and opens the scene browser; cancel and the background only close it.
    /// Once closed, the features waiting on this moment are triggered.
    /// </summary>
    public class SceneUnlockPopupController : PopupSceneController<SceneUnlockPopupController, SceneUnlockPopupRoot>
    {
        private const string InvestigateGlowTrigger = "glow";
        private const string InvestigateIdleTrigger = "idle";

        [Inject] public SceneConfigService SceneConfigService { private get; set; }
        [Inject] public FeatureTriggerController FeatureTriggerController { private get; set; }

        public SceneConfig Scene { get; private set; }

        public IEnumerator Init(SceneConfig scene, RectTransform origin = null)
        {
            Scene = scene;
            SceneRoot.Title.text = LocalisationService.GetText("popup.scene_unlock.title");
            SceneRoot.SceneName.text = LocalisationService.GetSceneName(scene.SceneId);
            SceneRoot.SceneNumber.text = (SceneConfigService.GetSceneIndex(scene) + 1).ToString();
            SceneRoot.InvestigateButtonText.text = LocalisationService.GetText("popup.scene_unlock.investigate");
            SceneRoot.LoadingIndicator.gameObject.SetActive(false);

            AddListeners(SceneRoot.CancelButton);
            SceneRoot.InvestigateButton.onClick.AddListener(OnInvestigate);
            AddListeners(SceneRoot.BlockingBackground);
            return Display(origin);
        }

        /// <summary>
        /// The tutorial draws the eye to the investigate button.
        /// </summary>
        public void ShowInvestigateGlow()
        {
            SceneRoot.Animator.SetTrigger(InvestigateGlowTrigger);
        }

        public void HideInvestigateGlow()
        {
            SceneRoot.Animator.SetTrigger(InvestigateIdleTrigger);
        }

        public void Close()
        {
            OnCloseAction();
        }

        protected override IEnumerator HideAndAwait()
        {
            return base.HideAndAwait().ContinueWith(() => FeatureTriggerController.Trigger(TriggerOrigin.SceneUnlockPopupClosed));
        }

        protected override void RemoveListeners()
        {
            SceneRoot.InvestigateButton.onClick.RemoveListener(OnInvestigate);
            base.RemoveListeners();
        }

        private void OnInvestigate()
        {
            Close();
            InjectionService.Inject(new OpenSceneBrowserFromIslandCommand((RectTransform) SceneRoot.InvestigateButton.transform)).Execute();
        }
    }
}
