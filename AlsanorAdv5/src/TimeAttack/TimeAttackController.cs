/*
 * Top-level controller for the time attack mode. Init stores the scene, difficulty and bonus
 * configs in the shared session before base initialization, so child controllers can read them.
 * Once the children are initialized, it runs three commands in order: prepare the scene, hide the
 * loading screen, then show tap-to-start. After that it hooks the pause command to returns from
 * the background. Dispose removes that hook.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackController : SceneController<TimeAttackController, TimeAttackRoot, TimeAttackContext>
    {
        [Inject]
        public TimeAttackSession Session { get; private set; }
        
        [Inject]
        public LifeCycleService LifeCycleService { get; private set; }

        [Inject]
        public TimeAttackConfigService TimeAttackConfigService { get; private set; }
        
        public IEnumerator Init(SceneConfig scene, TimeAttackDifficultyConfig difficultyConfig)
        {
            Session.Init(scene, difficultyConfig, TimeAttackConfigService.BonusConfig());
            return base.Init();
        }

        public override void Dispose()
        {
            LifeCycleService.OnReturnFromBackground -= PauseGameplay;
            base.Dispose();
        }

        public override IEnumerator ChildrenInitialized()
        {
            return Coroutines.Coroutines.Empty()
                .ContinueWith(() => InjectionService.Inject(new PrepareSceneCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject(new HideLoadingScreenCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject(new TapToStartSceneCommand()).Execute())
                .ContinueWith(() => LifeCycleService.OnReturnFromBackground += PauseGameplay);
        }

        private void PauseGameplay()
        {
            InjectionService.Inject(new PauseTimeAttackGameplayCommand()).Execute();
        }
    }
}
