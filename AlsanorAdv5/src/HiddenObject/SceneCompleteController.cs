/*
 * Runs the end-of-round celebration screen. Init builds one sub-controller per completion type and
 * stores each under its type. PlayAnimation then picks one, sets the tap-to-skip text, shows the
 * root with a click listener on the touch blocker, plays the matching sound effect and returns
 * that sub-controller's animation coroutine, which hides the root when it ends. Blocker taps and
 * the back button are both forwarded to the sub-controller picked last, so PlayAnimation has to
 * run before either can be handled.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
    public class SceneCompleteController : SceneController<SceneCompleteController, SceneCompleteRoot>, IBackButtonHandler
    {
        /// <summary>
        /// Set by each PlayAnimation call; the target of every forwarded click.
        /// </summary>
        private SceneCompleteSubController currentController;
        private Dictionary<SceneCompleteType, SceneCompleteSubController> controllers = new Dictionary<SceneCompleteType, SceneCompleteSubController>();

        public override IEnumerator Init()
        {
            InitSubcontrollers();
            return base.Init();
        }

        public IEnumerator PlayAnimation(SceneCompleteType type, int sceneNumber, string clueName)
        {
            // InitSubcontrollers registers all three enum values, so every SceneCompleteType has
            // an entry here.
            currentController = controllers[type];
            InitText();
            Display();
            PlaySound(type);

            // The root is deactivated only when the sub-controller's animation completes, and the
            // next Display call reactivates it.
            return currentController.PlayAnimation(sceneNumber, clueName)
                .OnComplete(() => SceneRoot.gameObject.SetActive(false));
        }

        public void OnBackButton()
        {
            currentController.Click();
        }

        private void InitSubcontrollers()
        {
            SceneClearedViewController sceneClearedController = InjectionService.Inject(new SceneClearedViewController());
            sceneClearedController.Init(SceneRoot.SceneClearedView);

            PerfectViewController perfectController = InjectionService.Inject(new PerfectViewController());
            perfectController.Init(SceneRoot.PerfectView);

            ClueFoundViewController clueFoundController = InjectionService.Inject(new ClueFoundViewController());
            clueFoundController.Init(SceneRoot.ClueFoundView);

            controllers[SceneCompleteType.SceneCleared] = sceneClearedController;
            controllers[SceneCompleteType.Perfect] = perfectController;
            controllers[SceneCompleteType.ClueFound] = clueFoundController;
        }

        private void InitText()
        {
            SceneRoot.TapToSkipText.text = LocalisationService.GetText("ho.endround.tap_to_skip");
        }

        private void Display()
        {
            SceneRoot.gameObject.SetActive(true);

            RemoveListeners();

            SceneRoot.TouchBlocker.gameObject.SetActive(true);
            SceneRoot.TouchBlocker.onClick.AddListener(OnTouchBlockerClick);
        }

        private void PlaySound(SceneCompleteType type)
        {
            // Scene-finish sound is the default; only ClueFound and Perfect replace it, so
            // SceneCleared keeps it.
            AudioId sound = AudioId.end_round_scene_finish;
            switch (type)
            {
                case SceneCompleteType.ClueFound:
                    sound = AudioId.end_round_clue_found;
                    break;
                case SceneCompleteType.Perfect:
                    sound = AudioId.end_round_perfect;
                    break;
            }
            AudioService.PlaySFX(sound);
        }

        private void OnTouchBlockerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            currentController.Click();
        }

        public enum SceneCompleteType
        {
            SceneCleared,
            Perfect,
            ClueFound
        }
    }
}
